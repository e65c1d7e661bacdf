/*
 * Keeps one service configuration per row as a JSON string under ConfigurationName, converted to
 * and from any type with System.Text.Json.
 */
using System.Text.Json;

namespace Quaviria.AveMS.Database.DbEntities;

public class ServiceConfigurationStorage
{
    public int Id { get; set; }
    public string ConfigurationName { get; set; }

    /// <summary>
    /// The configuration as JSON.
    /// </summary>
    public string Configuration { get; set; }

    public TConfig GetConfiguration<TConfig>()
    {
        // Throws if the stored text is not valid JSON.
        return JsonSerializer.Deserialize<TConfig>(Configuration);
    }

    public void SetConfiguration<TConfig>(TConfig config)
    {
        Configuration = JsonSerializer.Serialize(config);
    }
}

/*
 * API key row, found by its header value or by its ServiceUsername.
 */
namespace Quaviria.AveMS.Database.DbEntities;

public class ApplicationApiKey
{
    public int Id { get; set; }
    public string ApiKeyHeader { get; set; }
    public string ServiceUsername { get; set; }
}

/*
 * API client row that holds only its string Id, such as "web".
 */
namespace Quaviria.AveMS.Database.DbEntities;

public class ApplicationApiClient
{
    public string Id { get; set; }
}

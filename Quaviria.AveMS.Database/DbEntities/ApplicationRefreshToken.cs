/*
 * Refresh token row; the repository keeps one for each Username and ApiClientId pair.
 */
namespace Quaviria.AveMS.Database.DbEntities;

public class ApplicationRefreshToken
{
    public string Id { get; set; }
    public string Username { get; set; }
    public string ApiClientId { get; set; }
}

/*
 * Role row identified only by a string Id, such as "admin".
 */
namespace Quaviria.AveMS.Database.DbEntities;

public class ApplicationUserRole
{
    public string Id { get; set; }
}

/*
 * Carries only the Id that role lookups match against an assignment's UserId.
 */
namespace Quaviria.AveMS.Database.DbEntities;

public class ApplicationUser
{
    public string Id { get; set; }
}

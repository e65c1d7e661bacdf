/*
 * Links a user to a role through plain UserId and RoleId strings.
 */
namespace Quaviria.AveMS.Database.DbEntities;

public class ApplicationUserRoleAssignment
{
    public int Id { get; set; }
    public string UserId { get; set; }
    public string RoleId { get; set; }
}

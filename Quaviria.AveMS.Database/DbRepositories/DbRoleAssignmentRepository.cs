/*
 * Provides queries over role assignments and over the roles linked to one user; both are left
 * unexecuted so callers can compose them further.
 */
using System.Linq;
using Quaviria.AveMS.Database.DbContext;
using Quaviria.AveMS.Database.DbEntities;

namespace Quaviria.AveMS.Database.DbRepositories;

public interface IDbRoleAssignmentRepository
{
    IQueryable<ApplicationUserRoleAssignment> GetAll();
    IQueryable<ApplicationUserRole> GetRolesOfUser(ApplicationUser user);
}

public class DbRoleAssignmentRepository : IDbRoleAssignmentRepository
{
    private readonly ApplicationDbContext _context;

    public DbRoleAssignmentRepository(ApplicationDbContext context)
    {
        _context = context;
    }

    public IQueryable<ApplicationUserRoleAssignment> GetAll()
    {
        return _context.UserRoles;
    }

    /// <summary>
    /// Builds a correlated subquery: a role is kept when some assignment has both this user's id
    /// and that role's id.
    /// </summary>
    public IQueryable<ApplicationUserRole> GetRolesOfUser(ApplicationUser user)
    {
        return _context.Roles.Where(role =>
            _context.UserRoles.Where(ra => ra.UserId == user.Id).Any(r => r.RoleId == role.Id));
    }
}

/*
 * Exposes the context's Roles set through an interface as an unexecuted query, so callers can
 * filter or project it before it runs.
 */
using System.Linq;
using Quaviria.AveMS.Database.DbContext;
using Quaviria.AveMS.Database.DbEntities;

namespace Quaviria.AveMS.Database.DbRepositories;

public interface IDbRolesRepository
{
    IQueryable<ApplicationUserRole> GetAll();
}

public class DbRolesRepository : IDbRolesRepository
{
    private readonly ApplicationDbContext _context;

    public DbRolesRepository(ApplicationDbContext context)
    {
        _context = context;
    }
    public IQueryable<ApplicationUserRole> GetAll()
    {
        return _context.Roles;
    }
}

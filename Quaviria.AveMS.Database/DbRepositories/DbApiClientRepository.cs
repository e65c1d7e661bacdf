/*
 * Exposes the context's ApiClients set through an interface as an unexecuted query, so callers can
 * filter it before it runs against the database.
 */
using System.Linq;
using System.Linq.Expressions;
using Quaviria.AveMS.Database.DbContext;
using Quaviria.AveMS.Database.DbEntities;

namespace Quaviria.AveMS.Database.DbRepositories;

public interface IDbApiClientRepository
{
    IQueryable<ApplicationApiClient> GetAll();
}

public class DbApiClientRepository : IDbApiClientRepository
{
    private readonly ApplicationDbContext _context;

    public DbApiClientRepository(ApplicationDbContext context)
    {
        _context = context;
    }

    public IQueryable<ApplicationApiClient> GetAll()
    {
        return _context.ApiClients;
    }
}

/*
 * Reads and adds Client rows through the shared context; Add only tracks the entity, so it is
 * stored once the context is saved.
 */
using System.Linq;
using Quaviria.AveMS.Database.DbContext;
using Quaviria.AveMS.Database.DbEntities;
using Serilog;

namespace Quaviria.AveMS.Database.DbRepositories;

public interface IDbClientRepository
{
    IQueryable<Client> GetAll();
    Client GetById(int id);
    void Add(Client client);
}

public class DbClientRepository : IDbClientRepository
{
    private readonly ApplicationDbContext _context;
    
    public DbClientRepository(ApplicationDbContext context)
    {
        _context = context;
    }
    
    public IQueryable<Client> GetAll()
    {
        return _context.Clients;
    }

    /// <summary>
    /// Find looks up by primary key and can return an already tracked entity without querying the
    /// database; it returns null when no row has this id.
    /// </summary>
    public Client GetById(int id)
    {
        return _context.Clients.Find(id);
    }

    public void Add(Client client)
    {
        _context.Clients.Add(client);
    }
}

/*
 * Reads, adds and removes API key rows through the shared context. Lookups go by header value or
 * by service user name and return the first match or null. Adds and removes only change the
 * context's tracked state, so nothing reaches the database until the owner of the context saves
 * it, for example through DbRepository.Commit.
 */
using System.Linq;
using Quaviria.AveMS.Database.DbContext;
using Quaviria.AveMS.Database.DbEntities;

namespace Quaviria.AveMS.Database.DbRepositories;

public interface IDbApiKeyRepository
{
    IQueryable<ApplicationApiKey> GetAll();
    ApplicationApiKey GetApiKey(string keyHeader);
    ApplicationApiKey GetApiKeyByUserName(string userName);
    void AddApiKey(ApplicationApiKey key);
    void RemoveApiKey(ApplicationApiKey key);
    void RemoveApiKey(string keyHeader);
    void RemoveApiKeyByUserName(string userName);
}

public class DbApiKeyRepository : IDbApiKeyRepository
{
    private readonly ApplicationDbContext _context;

    public DbApiKeyRepository(ApplicationDbContext context)
    {
        _context = context;
    }

    public IQueryable<ApplicationApiKey> GetAll()
    {
        return _context.ApiKeys;
    }

    public ApplicationApiKey GetApiKey(string keyHeader)
    {
        return GetAll().FirstOrDefault(k => k.ApiKeyHeader == keyHeader);
    }

    public ApplicationApiKey GetApiKeyByUserName(string userName)
    {
        return GetAll().FirstOrDefault(k => k.ServiceUsername == userName);
    }

    public void AddApiKey(ApplicationApiKey key)
    {
        _context.ApiKeys.Add(key);
    }

    public void RemoveApiKey(ApplicationApiKey key)
    {
        _context.ApiKeys.Remove(key);
    }

    /// <summary>
    /// Does nothing when no key has this header; if several keys share it, only the first match is
    /// removed.
    /// </summary>
    public void RemoveApiKey(string keyHeader)
    {
        var apiKey = GetApiKey(keyHeader);
        if (apiKey == null)
            return;
        RemoveApiKey(apiKey);
    }

    public void RemoveApiKeyByUserName(string userName)
    {
        var apiKey = GetAll()
            .FirstOrDefault(k => k.ServiceUsername == userName);
        if (apiKey == null)
            return;
        RemoveApiKey(apiKey);
    }
}

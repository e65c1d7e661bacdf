/*
 * Manages refresh token rows for pairs of user name and API client id, and keeps at most one token
 * per pair when tokens are added through AddOrReplaceRefreshToken. Additions and removals are only
 * tracked on the context and reach the database when it is saved.
 */
using System.Collections.Generic;
using System.Linq;
using Quaviria.AveMS.Database.DbContext;
using Quaviria.AveMS.Database.DbEntities;

namespace Quaviria.AveMS.Database.DbRepositories;

public interface IDbRefreshTokenRepository
{
    IQueryable<ApplicationRefreshToken> GetAll();
    ApplicationRefreshToken GetRefreshTokenForUserAndClient(string username, string clientId);
    void AddOrReplaceRefreshToken(ApplicationRefreshToken token);
    void RemoveRefreshTokens(List<ApplicationRefreshToken> refreshTokens);
    void RemoveRefreshTokensFromUser(string username);
    ApplicationRefreshToken FindRefreshToken(string tokenId);
}

public class DbRefreshTokenRepository : IDbRefreshTokenRepository
{
    private readonly ApplicationDbContext _context;

    public DbRefreshTokenRepository(ApplicationDbContext context)
    {
        _context = context;
    }

    public IQueryable<ApplicationRefreshToken> GetAll()
    {
        return _context.RefreshTokens;
    }

    /// <summary>
    /// SingleOrDefault throws if more than one row matches the pair, so this depends on the
    /// one-per-pair rule that AddOrReplaceRefreshToken keeps.
    /// </summary>
    public ApplicationRefreshToken GetRefreshTokenForUserAndClient(string username, string clientId)
    {
        return GetAll().SingleOrDefault(r => r.Username == username && r.ApiClientId == clientId);
    }

    public void AddOrReplaceRefreshToken(ApplicationRefreshToken token)
    {
        // ToList runs the query at once, so the removal works on a fixed list. For example, if a
        // user already has two tokens for a client, both are removed before the new one is added.
        var refreshTokensOfUsername = _context.RefreshTokens.Where(r => r.Username == token.Username && r.ApiClientId == token.ApiClientId).ToList();

        if (refreshTokensOfUsername.Count > 0)
        {
            RemoveRefreshTokens(refreshTokensOfUsername);
        }
        _context.RefreshTokens.Add(token);
    }

    public void RemoveRefreshTokens(List<ApplicationRefreshToken> refreshTokens)
    {
        _context.RefreshTokens.RemoveRange(refreshTokens);
    }

    public void RemoveRefreshTokensFromUser(string username)
    {
        var refreshTokensOfUserName = GetAll().Where(t => t.Username == username).ToList();
        RemoveRefreshTokens(refreshTokensOfUserName);
    }

    public ApplicationRefreshToken FindRefreshToken(string tokenId)
    {
        return GetAll().SingleOrDefault(r => r.Id == tokenId);
    }
}

/*
 * Reads, adds and removes SMS rows through the shared context, looking them up by id; adds and
 * removes are only tracked until the context is saved.
 */
using System.Linq;
using Quaviria.AveMS.Database.DbContext;
using Quaviria.AveMS.Database.DbEntities;

namespace Quaviria.AveMS.Database.DbRepositories;

public interface IDbSMSRepository
{
    IQueryable<SMS> GetAll();
    SMS GetSMS(int id);
    void AddSMS(SMS sms);
    void RemoveSMS(SMS sms);

    void RemoveSMS(int id);
}

public class DbSMSRepository : IDbSMSRepository
{
    private readonly ApplicationDbContext _context;

    public DbSMSRepository(ApplicationDbContext context)
    {
        _context = context;
    }

    public IQueryable<SMS> GetAll()
    {
        return _context.SMS;
    }

    /// <summary>
    /// Returns null when no row has this id.
    /// </summary>
    public SMS GetSMS(int id)
    {
        return GetAll().FirstOrDefault(s => s.Id == id);
    }

    public void AddSMS(SMS sms)
    {
        _context.SMS.Add(sms);
    }

    public void RemoveSMS(SMS sms)
    {
        _context.SMS.Remove(sms);
    }

    /// <summary>
    /// Removing an id that has no row does nothing instead of failing.
    /// </summary>
    public void RemoveSMS(int id)
    {
        var sms = GetSMS(id);
        if (sms == null)
            return;
        RemoveSMS(sms);
    }
}

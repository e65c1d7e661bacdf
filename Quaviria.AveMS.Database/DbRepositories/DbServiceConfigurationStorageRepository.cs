/*
 * Stores one configuration object per service name in ServiceConfigurationStorage rows, converting
 * it through the row's GetConfiguration and SetConfiguration methods. Unlike the other
 * repositories, updates and deletes save the context straight away, which also writes any other
 * changes pending on the same context.
 */
using System.Linq;
using Quaviria.AveMS.Database.DbContext;
using Quaviria.AveMS.Database.DbEntities;

namespace Quaviria.AveMS.Database.DbRepositories;

public interface IDbServiceConfigurationStorageRepository
{
    TConfig GetConfigForService<TConfig>(string serviceName) where TConfig : class;
    void UpdateOrAddConfigForService<TConfig>(string serviceName, TConfig config) where TConfig : class;
    void DeleteConfigForService(string serviceName);
}

public class DbServiceConfigurationStorageRepository : IDbServiceConfigurationStorageRepository
{
    private readonly ApplicationDbContext _context;

    public DbServiceConfigurationStorageRepository(ApplicationDbContext context)
    {
        _context = context;
    }

    /// <summary>
    /// Returns null when no row has this name; otherwise the row converts its stored value to
    /// TConfig.
    /// </summary>
    public TConfig GetConfigForService<TConfig>(string serviceName) where TConfig : class
    {
        var storedConfigForService = _context.ServiceConfigurationStorage.FirstOrDefault(s => s.ConfigurationName == serviceName);
        if (storedConfigForService == null)
            return null;

        return storedConfigForService.GetConfiguration<TConfig>();
    }

    public void UpdateOrAddConfigForService<TConfig>(string serviceName, TConfig config) where TConfig : class
    {
        var storedConfigForService = _context.ServiceConfigurationStorage.FirstOrDefault(s => s.ConfigurationName == serviceName);
        // The first call for a name creates and adds the row, and later calls reuse it, so names
        // stay unique as long as rows are only added here.
        if (storedConfigForService == null)
        {
            storedConfigForService = new ServiceConfigurationStorage
            {
                ConfigurationName = serviceName
            };
            _context.ServiceConfigurationStorage.Add(storedConfigForService);
        }

        storedConfigForService.SetConfiguration(config);
        _context.SaveChanges();
    }

    public void DeleteConfigForService(string serviceName)
    {
        // Deleting an unknown name does nothing and saves nothing.
        var storedConfigForService = _context.ServiceConfigurationStorage.FirstOrDefault(s => s.ConfigurationName == serviceName);
        if (storedConfigForService == null)
            return;
        _context.ServiceConfigurationStorage.Remove(storedConfigForService);
        _context.SaveChanges();
    }
}

/*
 * Groups all the repositories behind one object that shares a single context, so changes made
 * through any of them are saved together by Commit. Each repository is built on first access to
 * its property and then reused, so repeated reads return the same instance. Commit is the save
 * step for the repositories that only track changes; the service configuration repository saves on
 * its own.
 */
using Quaviria.AveMS.Database.DbContext;

namespace Quaviria.AveMS.Database.DbRepositories;

public interface IDbRepository
{
    IDbRolesRepository RolesRepository { get; }
    IDbRoleAssignmentRepository RoleAssignmentRepository { get; }
    IDbApiClientRepository ApiClientRepository { get; }
    IDbRefreshTokenRepository RefreshTokenRepository { get; }
    IDbApiKeyRepository ApiKeyRepository { get; }
    IDbClientRepository ClientRepository { get; }
    IDbSMSRepository SMSRepository { get; }
    IDbServiceConfigurationStorageRepository ServiceConfigurationRepository { get; }
    void Commit();
}

public class DbRepository : IDbRepository
{
    /// <summary>
    /// These fields start as null and are filled by GetOrCreateRepository on first access.
    /// </summary>
    private IDbRolesRepository _rolesRepository;
    private IDbRoleAssignmentRepository _roleAssignmentRepository;
    private IDbApiClientRepository _apiClientRepository;
    private IDbRefreshTokenRepository _refreshTokenRepository;
    private IDbApiKeyRepository _apiKeyRepository;
    private IDbClientRepository _clientRepository;
    private IDbSMSRepository _smsRepository;
    private IDbServiceConfigurationStorageRepository _serviceConfigurationRepository;

    private readonly ApplicationDbContext _context;

    public DbRepository(ApplicationDbContext context)
    {
        _context = context;
    }
    
    public IDbRolesRepository RolesRepository => GetOrCreateRepository<IDbRolesRepository, DbRolesRepository>(ref _rolesRepository);

    public IDbRoleAssignmentRepository RoleAssignmentRepository => GetOrCreateRepository<IDbRoleAssignmentRepository, DbRoleAssignmentRepository>(ref _roleAssignmentRepository);

    public IDbApiClientRepository ApiClientRepository => GetOrCreateRepository<IDbApiClientRepository, DbApiClientRepository>(ref _apiClientRepository);

    public IDbRefreshTokenRepository RefreshTokenRepository => GetOrCreateRepository<IDbRefreshTokenRepository, DbRefreshTokenRepository>(ref _refreshTokenRepository);

    public IDbApiKeyRepository ApiKeyRepository => GetOrCreateRepository<IDbApiKeyRepository, DbApiKeyRepository>(ref _apiKeyRepository);

    public IDbClientRepository ClientRepository => GetOrCreateRepository<IDbClientRepository, DbClientRepository>(ref _clientRepository);

    public IDbSMSRepository SMSRepository => GetOrCreateRepository<IDbSMSRepository, DbSMSRepository>(ref _smsRepository);

    public IDbServiceConfigurationStorageRepository ServiceConfigurationRepository => GetOrCreateRepository<IDbServiceConfigurationStorageRepository, DbServiceConfigurationStorageRepository>(ref _serviceConfigurationRepository);

    /// <summary>
    /// Saves every change tracked on the shared context, whichever repository made it.
    /// </summary>
    public void Commit()
    {
        _context.SaveChanges();
    }

    /// <summary>
    /// Takes the backing field by ref so that the created instance is stored in it. The
    /// implementation is built by reflection through a constructor that takes a single
    /// ApplicationDbContext. A type without such a constructor makes GetConstructor return null,
    /// and the Invoke call then throws.
    /// </summary>
    private TInterface GetOrCreateRepository<TInterface, TImpl>(ref TInterface member) where TImpl : TInterface
    {
        if (member != null)
            return member;

        member = (TInterface)typeof(TImpl).GetConstructor(new[] { typeof(ApplicationDbContext) }).Invoke(new object[] { _context });
        return member;
    }
}

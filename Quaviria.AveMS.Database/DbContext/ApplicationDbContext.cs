using Microsoft.EntityFrameworkCore;
using Quaviria.AveMS.Database.DbEntities;

namespace Quaviria.AveMS.Database.DbContext;

/// <summary>
/// The caller picks the provider through the options and creates the schema from this model with
/// Database.EnsureCreated.
/// </summary>
public class ApplicationDbContext : Microsoft.EntityFrameworkCore.DbContext
{
    public ApplicationDbContext(DbContextOptions<ApplicationDbContext> options) : base(options)
    {
    }

    public DbSet<ApplicationApiClient> ApiClients { get; set; }
    public DbSet<ApplicationApiKey> ApiKeys { get; set; }
    public DbSet<Client> Clients { get; set; }
    public DbSet<ApplicationRefreshToken> RefreshTokens { get; set; }
    public DbSet<ApplicationUserRole> Roles { get; set; }
    public DbSet<ApplicationUserRoleAssignment> UserRoles { get; set; }
    public DbSet<SMS> SMS { get; set; }
    public DbSet<ServiceConfigurationStorage> ServiceConfigurationStorage { get; set; }
}

/*
 * Tests which DbRepository calls write at once and which wait for Commit, against a real SQLite
 * schema: adds and removes on the sub-repositories are staged until Commit, while service
 * configuration updates and deletes reach the database straight away. A second context from
 * NewContext shows what has actually been saved. Some tests seed rows through the context and read
 * them back through the repository.
 */
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Quaviria.AveMS.Database.DbContext;
using Quaviria.AveMS.Database.DbEntities;
using Quaviria.AveMS.Database.DbRepositories;

namespace Tests;

// Each test has its own in-memory SQLite database, kept while the connection stays open.
public class RepositoryTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own connection.
    /// </summary>
    private readonly SqliteConnection _connection = new("Data Source=:memory:");
    private readonly ApplicationDbContext _context;
    private readonly DbRepository _repository;

    public RepositoryTests()
    {
        // Opened before any context uses it; if EF Core were handed it closed, it would open and
        // close it per operation and the in-memory database would be lost each time.
        _connection.Open();
        _context = NewContext();
        // The schema comes from the model, with no migrations.
        _context.Database.EnsureCreated();
        _repository = new DbRepository(_context);
    }

    public void Dispose()
    {
        // The context goes first, since it works on this connection.
        _context.Dispose();
        _connection.Dispose();
    }

    /// <summary>
    /// Each new context shares the open connection, so it sees only rows that have been saved.
    /// </summary>
    private ApplicationDbContext NewContext() =>
        new(new DbContextOptionsBuilder<ApplicationDbContext>().UseSqlite(_connection).Options);

    /// <summary>
    /// A record, so Assert.Equal compares Sender and Retries by value after the JSON round trip.
    /// </summary>
    private sealed record Settings(string Sender, int Retries);

    [Fact]
    public void UnitOfWork_CachesSubRepositoriesAndCommitsThemTogether()
    {
        // The property hands back the same instance on each read.
        Assert.Same(_repository.ClientRepository, _repository.ClientRepository);

        _repository.ClientRepository.Add(new Client());
        _repository.SMSRepository.AddSMS(new SMS());
        // The other context finds no client yet, so Add only stages it.
        using (var other = NewContext())
            Assert.Empty(other.Clients);
        // One Commit saves both staged entities together.
        _repository.Commit();

        using var second = NewContext();
        Assert.Single(second.Clients);
        Assert.Single(second.SMS);
    }

    [Fact]
    public void UserRoles_ListsRolesAndOnlyThoseOfTheUser()
    {
        // Seeded straight through the context and saved, without the repository.
        _context.Roles.AddRange(new ApplicationUserRole { Id = "admin" }, new ApplicationUserRole { Id = "user" });
        _context.UserRoles.AddRange(
            new ApplicationUserRoleAssignment { UserId = "ann", RoleId = "admin" },
            new ApplicationUserRoleAssignment { UserId = "bob", RoleId = "user" });
        _context.SaveChanges();

        // Sorted because the query gives no fixed row order.
        Assert.Equal(["admin", "user"], _repository.RolesRepository.GetAll().Select(r => r.Id).OrderBy(i => i));
        // Only the user's Id is set; ann has just the admin assignment, so bob's role must not
        // appear.
        var roles = _repository.RoleAssignmentRepository.GetRolesOfUser(new ApplicationUser { Id = "ann" });
        Assert.Equal("admin", Assert.Single(roles).Id);
    }

    [Fact]
    public void ApiClients_ListsTheStoredClients()
    {
        _context.ApiClients.AddRange(new ApplicationApiClient { Id = "web" }, new ApplicationApiClient { Id = "app" });
        _context.SaveChanges();

        Assert.Equal(["app", "web"], _repository.ApiClientRepository.GetAll().Select(c => c.Id).OrderBy(i => i));
    }

    [Fact]
    public void ApiKeys_AddFindAndRemoveOnCommit()
    {
        var keys = _repository.ApiKeyRepository;
        // Both keys are staged and saved by the Commit below.
        keys.AddApiKey(new ApplicationApiKey { ApiKeyHeader = "h1", ServiceUsername = "sms" });
        keys.AddApiKey(new ApplicationApiKey { ApiKeyHeader = "h2", ServiceUsername = "mail" });
        _repository.Commit();

        // Found by header and by service username once committed.
        Assert.Equal("sms", keys.GetApiKey("h1").ServiceUsername);
        Assert.Equal("h2", keys.GetApiKeyByUserName("mail").ApiKeyHeader);

        // Removals are staged; an unknown header causes no error.
        keys.RemoveApiKey("h1");
        keys.RemoveApiKeyByUserName("mail");
        keys.RemoveApiKey("missing");
        // Both rows are still stored, because removal waits for Commit.
        Assert.Equal(2, keys.GetAll().Count());
        _repository.Commit();
        Assert.Empty(keys.GetAll());
    }

    [Fact]
    public void RefreshTokens_OnePerUserAndClient()
    {
        var tokens = _repository.RefreshTokenRepository;
        // t1 and t2 share a user, t1 and t3 share a client, so all three stay.
        tokens.AddOrReplaceRefreshToken(new ApplicationRefreshToken { Id = "t1", Username = "ann", ApiClientId = "web" });
        tokens.AddOrReplaceRefreshToken(new ApplicationRefreshToken { Id = "t2", Username = "ann", ApiClientId = "app" });
        tokens.AddOrReplaceRefreshToken(new ApplicationRefreshToken { Id = "t3", Username = "bob", ApiClientId = "web" });
        _repository.Commit();
        // Same ann and web pair as t1, so t4 replaces t1.
        tokens.AddOrReplaceRefreshToken(new ApplicationRefreshToken { Id = "t4", Username = "ann", ApiClientId = "web" });
        _repository.Commit();

        Assert.Equal("t4", tokens.GetRefreshTokenForUserAndClient("ann", "web").Id);
        Assert.Null(tokens.FindRefreshToken("t1"));
        Assert.Equal("app", tokens.FindRefreshToken("t2").ApiClientId);

        // Takes t2 and t4, both of ann's, leaving bob's t3.
        tokens.RemoveRefreshTokensFromUser("ann");
        _repository.Commit();
        Assert.Equal("t3", Assert.Single(tokens.GetAll()).Id);
    }

    [Fact]
    public void Clients_FoundBeforeCommitAndListedAfter()
    {
        // An explicit key of 7 is kept.
        var client = new Client { Id = 7 };
        _repository.ClientRepository.Add(client);

        // The lookup already sees the staged, unsaved client.
        Assert.Same(client, _repository.ClientRepository.GetById(7));
        _repository.Commit();
        Assert.Equal(7, Assert.Single(_repository.ClientRepository.GetAll()).Id);
    }

    [Fact]
    public void SMS_StoredOnCommitAndRemovedOnCommit()
    {
        var sms = new SMS();
        _repository.SMSRepository.AddSMS(sms);
        // GetSMS does not see the staged, unsaved SMS.
        Assert.Null(_repository.SMSRepository.GetSMS(sms.Id));
        _repository.Commit();
        // After Commit the same tracked instance comes back.
        Assert.Same(sms, _repository.SMSRepository.GetSMS(sms.Id));

        // An Id with no row causes no error.
        _repository.SMSRepository.RemoveSMS(sms.Id + 1);
        _repository.SMSRepository.RemoveSMS(sms.Id);
        // Still found, since removal waits for Commit.
        Assert.NotNull(_repository.SMSRepository.GetSMS(sms.Id));
        _repository.Commit();
        Assert.Null(_repository.SMSRepository.GetSMS(sms.Id));
    }

    [Fact]
    public void ServiceConfiguration_SavedReplacedAndDeletedAtOnce()
    {
        var configs = _repository.ServiceConfigurationRepository;
        configs.UpdateOrAddConfigForService("sms", new Settings("+49", 1));
        // Same service name, so this replaces the first configuration rather than adding a row.
        configs.UpdateOrAddConfigForService("sms", new Settings("+43", 2));

        // Another context already reads +43 and 2 with no Commit, so the update is saved at once.
        using (var other = NewContext())
            Assert.Equal(new Settings("+43", 2), new DbRepository(other).ServiceConfigurationRepository.GetConfigForService<Settings>("sms"));
        // One row for sms, not two.
        Assert.Single(_context.ServiceConfigurationStorage);
        // An unknown service name gives null.
        Assert.Null(configs.GetConfigForService<Settings>("mail"));

        // Deleting a name with no row causes no error.
        configs.DeleteConfigForService("mail");
        // Deleted at once: a fresh context finds no rows, without a Commit.
        configs.DeleteConfigForService("sms");
        using var second = NewContext();
        Assert.Empty(second.ServiceConfigurationStorage);
    }
}

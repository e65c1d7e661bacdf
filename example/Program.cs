/*
 * Starts the board in simulation mode and prints its modem type, then opens the SQLite file named
 * by the first argument or example.db, builds the schema, adds and commits a client and an SMS,
 * stores an sms configuration and prints the counts and the configuration read back.
 */
using CALVOTOR.RaspberryHAL.Boards;
using Microsoft.EntityFrameworkCore;
using Quaviria.AveMS.Database.DbContext;
using Quaviria.AveMS.Database.DbEntities;
using Quaviria.AveMS.Database.DbRepositories;

var board = WaveShareCM4DualETH4G.Instance();
board.Initialize(true);
Console.WriteLine($"Board SIM7600 device: {board.SIM7600.GetType().Name}");

var path = args.Length > 0 ? args[0] : "example.db";
var options = new DbContextOptionsBuilder<ApplicationDbContext>().UseSqlite($"Data Source={path}").Options;
using var context = new ApplicationDbContext(options);
context.Database.EnsureCreated();

var repository = new DbRepository(context);
repository.ClientRepository.Add(new Client());
repository.SMSRepository.AddSMS(new SMS());
repository.Commit();
// No Commit follows, since this writes the configuration at once.
repository.ServiceConfigurationRepository.UpdateOrAddConfigForService("sms", new SmsConfig("+4915100000000", 3));

Console.WriteLine($"Clients: {repository.ClientRepository.GetAll().Count()}");
Console.WriteLine($"SMS: {repository.SMSRepository.GetAll().Count()}");
Console.WriteLine($"Configuration of sms: {repository.ServiceConfigurationRepository.GetConfigForService<SmsConfig>("sms")}");

record SmsConfig(string Sender, int Retries);

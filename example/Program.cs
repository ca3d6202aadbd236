/*
 * Starts an ABP application whose module pulls in the Gbjl data layer and sets the MySQL provider,
 * makes sure the schema exists, then writes and reads back sample data. A project and a member
 * linked to it are inserted, and the member is found again by its code. The member's Id then names
 * a position table, which is created before two fixes go in and are listed back for a one-hour
 * window.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.Modularity;
using Zalvotia.Ics.Gbjl.EntityFrameworkCore;
using Zalvotia.Ics.Gbjl.Infos;
using Zalvotia.Ics.Gbjl.Records;

// The host's part: an ABP application that loads the Gbjl data layer on MySQL, run from example/
// so that it reads the connection string named Gbjl from appsettings.json.
using var application = await AbpApplicationFactory.CreateAsync<ExampleModule>();
await application.InitializeAsync();
var services = application.ServiceProvider;
// EnsureCreatedAsync does nothing when the database already has tables, so entity types added
// later get no tables from it.
await services.GetRequiredService<GbjlDbContext>().Database.EnsureCreatedAsync();

var project = await services.GetRequiredService<IGbjlProjectRepository>().InsertAsync(new GbjlProject());
// The stamp has ten digits, so each second gives a fresh code of M plus those digits and an
// eleven-digit phone number that starts with 1.
var stamp = DateTime.Now.ToString("MMddHHmmss");
var members = services.GetRequiredService<IGbjlMemberRepository>();
await members.InsertAsync(new GbjlMember { Code = "M" + stamp, PhoneNumber = "1" + stamp, ProjectInfo = project });
var member = await members.GetByCodeAsync("M" + stamp);
Console.WriteLine($"Member {member.Code}, phone {member.PhoneNumber}, project {member.ProjectInfo?.Id}");

var positions = services.GetRequiredService<IGbjlPositionRecordRepository>();
await positions.CreateTableAsync(member.Id);
var start = DateTime.Today.AddHours(8);
await positions.InsertAsync(member.Id, new GbjlPositionRecord { Id = Guid.NewGuid(), RecordTime = start, Latitude = 31.2304, Longitude = 121.4737, Accuracy = 5, Speed = 0, Altitude = 4 });
await positions.InsertAsync(member.Id, new GbjlPositionRecord { Id = Guid.NewGuid(), RecordTime = start.AddMinutes(1), Latitude = 31.2311, Longitude = 121.4745, Accuracy = 6, Speed = 1.5, Altitude = 5 });
foreach (var fix in await positions.GetListAsync(member.Id, start, start.AddHours(1)))
{
    Console.WriteLine($"Fix at {fix.RecordTime:HH:mm:ss}: {fix.Latitude}, {fix.Longitude} (accuracy {fix.Accuracy} m, speed {fix.Speed} m/s, altitude {fix.Altitude} m)");
}

[DependsOn(typeof(GbjlEntityFrameworkCoreModule))]
public class ExampleModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        Configure<AbpDbContextOptions>(options => options.UseMySQL());
    }
}

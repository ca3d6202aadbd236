/*
 * Checks the module's wiring and schema. The context resolves both as its class and as
 * IGbjlDbContext to one instance per scope, and it points at the gbjl_test database. Each
 * repository interface maps to its concrete class. The schema test compares the EF model's table
 * names and schema with the ten expected names, then confirms those tables exist in the live
 * database.
 */
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using Zalvotia.Ics.Gbjl.EntityFrameworkCore;
using Zalvotia.Ics.Gbjl.Infos;
using Zalvotia.Ics.Gbjl.Records;

namespace Zalvotia.Ics.Gbjl;

public class StartTests : GbjlTestBase
{
    [Fact]
    public void Module_Registers_Context_And_Each_Repository()
    {
        var services = Scope();
        var dbContext = services.GetRequiredService<GbjlDbContext>();
        // Resolving the interface yields the same scoped instance as the class, so both share one
        // context and connection.
        Assert.Same(dbContext, services.GetRequiredService<IGbjlDbContext>());
        Assert.Equal("gbjl_test", dbContext.Database.GetDbConnection().Database);
        Assert.IsType<GbjlMemberRepository>(services.GetRequiredService<IGbjlMemberRepository>());
        Assert.IsType<GbjlDailyRecordRepository>(services.GetRequiredService<IGbjlDailyRecordRepository>());
        Assert.IsType<GbjlProjectRepository>(services.GetRequiredService<IGbjlProjectRepository>());
        Assert.IsType<GbjlSectionRepository>(services.GetRequiredService<IGbjlSectionRepository>());
        Assert.IsType<GbjlDepartmentRepository>(services.GetRequiredService<IGbjlDepartmentRepository>());
        Assert.IsType<GbjlJobRepository>(services.GetRequiredService<IGbjlJobRepository>());
        Assert.IsType<GbjlRoadRepository>(services.GetRequiredService<IGbjlRoadRepository>());
        Assert.IsType<GbjlTunnelRepository>(services.GetRequiredService<IGbjlTunnelRepository>());
        Assert.IsType<GbjlWeixinMemberRepository>(services.GetRequiredService<IGbjlWeixinMemberRepository>());
        Assert.IsType<GbjlMessageRecordRepository>(services.GetRequiredService<IGbjlMessageRecordRepository>());
        Assert.IsType<GbjlPositionRecordRepository>(services.GetRequiredService<IGbjlPositionRecordRepository>());
    }

    [Fact]
    public async Task Schema_Has_The_Ten_Tables()
    {
        // Names get the module prefix and are sorted, so the comparison below doesn't depend on
        // model order.
        var expected = new[]
        {
            "GbjlMembers", "GbjlDailyRecords", "GbjlProjects", "GbjlSections", "GbjlDepartments",
            "GbjlJobs", "GbjlRoads", "GbjlTunnels", "GbjlWeixinMembers", "GbjlMessageRecords"
        }.Select(name => GbjlDbProperties.DbTablePrefix + name).OrderBy(name => name);
        var dbContext = Scope().GetRequiredService<GbjlDbContext>();
        // The model maps exactly these ten tables, so position records have no entity type in it.
        Assert.Equal(expected, dbContext.Model.GetEntityTypes().Select(e => e.GetTableName()).OrderBy(name => name));
        Assert.All(dbContext.Model.GetEntityTypes(), e => Assert.Equal(GbjlDbProperties.DbSchema, e.GetSchema()));
        // DATABASE() limits the query to the connection's current database.
        var tables = await dbContext.Database.GetDbConnection().QueryAsync<string>(
            "SELECT TABLE_NAME FROM information_schema.TABLES WHERE TABLE_SCHEMA = DATABASE()");
        // Contains rather than equality allows tables outside the model to exist alongside these.
        Assert.All(expected, name => Assert.Contains(name, tables));
    }
}

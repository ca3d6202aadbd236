/*
 * Checks that reads with details load each entity's references, that plain reads leave them null,
 * and that departments, jobs and string-keyed WeChat members are stored and read back. Each read
 * uses its own scope and so a fresh DbContext. That context tracks none of the related rows, so it
 * cannot fill in references from entities it already holds, and the null checks depend on this.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using Zalvotia.Ics.Gbjl.Infos;
using Zalvotia.Ics.Gbjl.Records;

namespace Zalvotia.Ics.Gbjl;

public class DetailTests : GbjlTestBase
{
    private static void AssertLookupsLoaded(GbjlMember? member)
    {
        Assert.NotNull(member);
        Assert.NotNull(member.ProjectInfo);
        Assert.NotNull(member.SectionInfo);
        Assert.NotNull(member.DepartmentInfo);
        Assert.NotNull(member.JobInfo);
    }

    [Fact]
    public async Task Detailed_Reads_Load_The_Related_Data()
    {
        var services = Scope();
        var section = new GbjlSection { Project = new GbjlProject() };
        var tunnel = new GbjlTunnel { StartRoad = new GbjlRoad { SectionInfo = section }, EndRoad = new GbjlRoad() };
        var member = new GbjlMember { ProjectInfo = section.Project, SectionInfo = section, DepartmentInfo = new GbjlDepartment(), JobInfo = new GbjlJob() };
        // Adding the tunnel also inserts both roads, the section and its project, because EF adds
        // every new entity reachable from it and generates their Guid keys on add.
        await services.GetRequiredService<IGbjlTunnelRepository>().InsertAsync(tunnel);
        // The member is new and is inserted here with its department and job, while its section
        // and project are already tracked by this scope's context and are not inserted again. The
        // message record reuses the same tracked member.
        var daily = await services.GetRequiredService<IGbjlDailyRecordRepository>().InsertAsync(new GbjlDailyRecord { Member = member });
        var message = await services.GetRequiredService<IGbjlMessageRecordRepository>().InsertAsync(new GbjlMessageRecord { Member = member });

        // GetAsync defaults includeDetails to true, so these reads go through WithDetailsAsync.
        Assert.NotNull((await Scope().GetRequiredService<IGbjlSectionRepository>().GetAsync(section.Id)).Project);
        Assert.NotNull((await Scope().GetRequiredService<IGbjlRoadRepository>().GetAsync(tunnel.StartRoad.Id)).SectionInfo);
        // Reads every tunnel, and the schema is made only once a run, so Single picks this test's
        // tunnel by id among rows other tests may have left.
        var readTunnel = (await Scope().GetRequiredService<IGbjlTunnelRepository>().GetListAsync(true)).Single(x => x.Id == tunnel.Id);
        Assert.Equal(tunnel.StartRoad.Id, readTunnel.StartRoad?.Id);
        Assert.Equal(tunnel.EndRoad.Id, readTunnel.EndRoad?.Id);
        AssertLookupsLoaded((await Scope().GetRequiredService<IGbjlMemberRepository>().WithDetailsAsync()).Single(x => x.Id == member.Id));
        AssertLookupsLoaded((await Scope().GetRequiredService<IGbjlDailyRecordRepository>().GetAsync(daily.Id)).Member);
        AssertLookupsLoaded((await Scope().GetRequiredService<IGbjlMessageRecordRepository>().GetAsync(message.Id)).Member);

        Assert.Null((await Scope().GetRequiredService<IGbjlSectionRepository>().GetAsync(section.Id, false)).Project);
        Assert.Null((await Scope().GetRequiredService<IGbjlRoadRepository>().GetAsync(tunnel.StartRoad.Id, false)).SectionInfo);
        var plainTunnel = await Scope().GetRequiredService<IGbjlTunnelRepository>().GetAsync(tunnel.Id, false);
        Assert.Null(plainTunnel.StartRoad ?? plainTunnel.EndRoad);
        var plainMember = await Scope().GetRequiredService<IGbjlMemberRepository>().GetAsync(member.Id, false);
        // The ?? operator groups from the right, so the object? cast gives each link the type
        // object, and one null check covers all four reference types.
        Assert.Null(plainMember.ProjectInfo ?? plainMember.SectionInfo ?? (object?)plainMember.DepartmentInfo ?? plainMember.JobInfo);
        Assert.Null((await Scope().GetRequiredService<IGbjlDailyRecordRepository>().GetAsync(daily.Id, false)).Member);
        Assert.Null((await Scope().GetRequiredService<IGbjlMessageRecordRepository>().GetAsync(message.Id, false)).Member);
    }

    [Fact]
    public async Task Departments_Jobs_And_Weixin_Members_Are_Stored()
    {
        var services = Scope();
        var department = await services.GetRequiredService<IGbjlDepartmentRepository>().InsertAsync(new GbjlDepartment());
        var job = await services.GetRequiredService<IGbjlJobRepository>().InsertAsync(new GbjlJob());
        // A fresh Guid in the caller-chosen key keeps this row apart from any other on the shared
        // schema.
        var weixinId = "wx-" + Guid.NewGuid();
        await services.GetRequiredService<IGbjlWeixinMemberRepository>().InsertAsync(new GbjlWeixinMember { Id = weixinId });

        // A new scope reads through a fresh context, so the entities come from the database rather
        // than from the change tracker.
        services = Scope();
        Assert.Equal(department.Id, (await services.GetRequiredService<IGbjlDepartmentRepository>().GetAsync(department.Id)).Id);
        Assert.Equal(job.Id, (await services.GetRequiredService<IGbjlJobRepository>().GetAsync(job.Id)).Id);
        Assert.Equal(weixinId, (await services.GetRequiredService<IGbjlWeixinMemberRepository>().GetAsync(weixinId)).Id);
    }
}

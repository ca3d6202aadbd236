/*
 * Wires the Gbjl data layer into ABP's dependency injection. DependsOn makes ABP initialise the
 * domain and EF Core modules before this one. ConfigureServices then registers GbjlDbContext and
 * binds each of the ten entities to its own repository class.
 */
using Zalvotia.Ics.Gbjl.Infos;
using Zalvotia.Ics.Gbjl.Records;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.Modularity;

namespace Zalvotia.Ics.Gbjl.EntityFrameworkCore;

/// <summary>
/// EntityFrameworkCore模块配置类
/// </summary>
[DependsOn(
    typeof(GbjlDomainModule),
    typeof(AbpEntityFrameworkCoreModule)
)]
public class GbjlEntityFrameworkCoreModule : AbpModule
{
    /// <summary>
    /// 配置服务依赖注入
    /// </summary>
    /// <param name="context">服务配置上下文</param>
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        // Registers GbjlDbContext with ABP so it can be injected and resolved for repositories.
        context.Services.AddAbpDbContext<GbjlDbContext>(options =>
        {
            // Each AddRepository call makes requests for that entity's default repository resolve
            // to the named custom class instead of ABP's generic one.
            options.AddRepository<GbjlMember, GbjlMemberRepository>();
            options.AddRepository<GbjlDailyRecord, GbjlDailyRecordRepository>();
            options.AddRepository<GbjlProject, GbjlProjectRepository>();
            options.AddRepository<GbjlSection, GbjlSectionRepository>();
            options.AddRepository<GbjlDepartment, GbjlDepartmentRepository>();
            options.AddRepository<GbjlJob, GbjlJobRepository>();
            options.AddRepository<GbjlRoad, GbjlRoadRepository>();
            options.AddRepository<GbjlTunnel, GbjlTunnelRepository>();
            options.AddRepository<GbjlWeixinMember, GbjlWeixinMemberRepository>();
            options.AddRepository<GbjlMessageRecord, GbjlMessageRecordRepository>();
        });
    }
}

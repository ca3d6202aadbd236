using Zalvotia.Ics.Gbjl.Infos;
using Zalvotia.Ics.Gbjl.Records;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Data;
using Volo.Abp.EntityFrameworkCore;

namespace Zalvotia.Ics.Gbjl.EntityFrameworkCore;

/// <summary>
/// Gbjl模块数据库上下文接口
/// </summary>
[ConnectionStringName("Gbjl")]
public interface IGbjlDbContext : IEfCoreDbContext
{
    /// <summary>
    /// 参与人员信息DbSet
    /// </summary>
    DbSet<GbjlMember> GbjlMembers { get; set; }

    /// <summary>
    /// 日常记录信息
    /// </summary>
    DbSet<GbjlDailyRecord> GbjlDailyRecords { get; set; }

    /// <summary>
    /// 项目信息
    /// </summary>
    DbSet<GbjlProject> GbjlProjects { get; set; }

    /// <summary>
    /// 部门信息
    /// </summary>
    DbSet<GbjlSection> GbjlSections { get; set; }

    /// <summary>
    /// 部门信息
    /// </summary>
    DbSet<GbjlDepartment> GbjlDepartments { get; set; }

    /// <summary>
    /// 职务信息
    /// </summary>
    DbSet<GbjlJob> GbjlJobs { get; set; }

    /// <summary>
    /// 道路信息
    /// </summary>
    DbSet<GbjlRoad> GbjlRoads { get; set; }

    /// <summary>
    /// 隧道信息
    /// </summary>
    DbSet<GbjlTunnel> GbjlTunnels { get; set; }
    
    /// <summary>
    /// 微信群人员信息
    /// </summary>
    DbSet<GbjlWeixinMember> GbjlWeixinMembers { get; set; }

    /// <summary>
    /// 消息记录信息
    /// </summary>
    DbSet<GbjlMessageRecord> GbjlMessageRecords { get; set; }
}

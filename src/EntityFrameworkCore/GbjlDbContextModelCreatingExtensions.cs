/*
 * Builds the EF Core model for the Gbjl entities. ConfigureGbjl is called on a ModelBuilder and
 * maps ten entity types, each to its own table, in the shared schema. Each table is named by the
 * shared prefix plus a plural entity name. Keys, columns and audit fields are left to ABP's
 * convention configuration, so no relations or indexes are declared here.
 */
using Zalvotia.Ics.Gbjl.Infos;
using Zalvotia.Ics.Gbjl.Records;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Volo.Abp;
using Volo.Abp.EntityFrameworkCore.Modeling;

namespace Zalvotia.Ics.Gbjl.EntityFrameworkCore;

/// <summary>
/// 数据库模型创建扩展方法类
/// </summary>
public static class GbjlDbContextModelCreatingExtensions
{
    /// <summary>
    /// 配置Gbjl模块的实体映射关系
    /// </summary>
    /// <param name="builder">数据库模型构建器</param>
    public static void ConfigureGbjl(this ModelBuilder builder)
    {
        // Throws ArgumentNullException if the builder is null, before any entity is registered.
        Check.NotNull(builder, nameof(builder));

        // 配置参与人员信息实体
        builder.Entity<GbjlMember>(b =>
        {
            // The prefix is joined directly to the name, so with a prefix of "App" this maps to
            // AppGbjlMembers; changing either constant renames all ten tables.
            b.ToTable(GbjlDbProperties.DbTablePrefix + "GbjlMembers", GbjlDbProperties.DbSchema);
            // Applies ABP's standard mapping for the base-class and interface properties the
            // entity has, such as audit and concurrency fields.
            b.ConfigureByConvention();
        });

        // 配置日常记录信息实体
        builder.Entity<GbjlDailyRecord>(b =>
        {
            b.ToTable(GbjlDbProperties.DbTablePrefix + "GbjlDailyRecords", GbjlDbProperties.DbSchema);
            b.ConfigureByConvention();
        });

        // 配置项目信息实体
        builder.Entity<GbjlProject>(b =>
        {
            b.ToTable(GbjlDbProperties.DbTablePrefix + "GbjlProjects", GbjlDbProperties.DbSchema);
            b.ConfigureByConvention();
        });

        // 配置部门信息实体
        builder.Entity<GbjlSection>(b =>
        {
            b.ToTable(GbjlDbProperties.DbTablePrefix + "GbjlSections", GbjlDbProperties.DbSchema);
            b.ConfigureByConvention();
        });
        
        // Departments get their own table, separate from GbjlSections.
        builder.Entity<GbjlDepartment>(b =>
        {
            b.ToTable(GbjlDbProperties.DbTablePrefix + "GbjlDepartments", GbjlDbProperties.DbSchema);
            b.ConfigureByConvention();
        });
        
        //GbjlJob
        builder.Entity<GbjlJob>(b =>
        {
            b.ToTable(GbjlDbProperties.DbTablePrefix + "GbjlJobs", GbjlDbProperties.DbSchema);
            b.ConfigureByConvention();
        });
        
        // 配置道路信息实体
        builder.Entity<GbjlRoad>(b =>
        {
            b.ToTable(GbjlDbProperties.DbTablePrefix + "GbjlRoads", GbjlDbProperties.DbSchema);
            b.ConfigureByConvention();
        });

        // 配置隧道信息实体
        builder.Entity<GbjlTunnel>(b =>
        {
            b.ToTable(GbjlDbProperties.DbTablePrefix + "GbjlTunnels", GbjlDbProperties.DbSchema);
            b.ConfigureByConvention();
        });

        // 配置微信群人员信息实体
        builder.Entity<GbjlWeixinMember>(b =>
        {
            b.ToTable(GbjlDbProperties.DbTablePrefix + "GbjlWeixinMembers", GbjlDbProperties.DbSchema);
            b.ConfigureByConvention();
        });

        // 配置消息记录信息实体
        builder.Entity<GbjlMessageRecord>(b =>
        {
            // A new entity needs a block like this one, a DbSet in IGbjlDbContext and a repository
            // registration in GbjlEntityFrameworkCoreModule to match the other entities.
            b.ToTable(GbjlDbProperties.DbTablePrefix + "GbjlMessageRecords", GbjlDbProperties.DbSchema);
            b.ConfigureByConvention();
        });
    }
}

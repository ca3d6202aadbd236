/*
 * Entity Framework Core context that ABP binds to the connection string named "Gbjl". It exposes
 * ten entity sets, from members and daily records to projects, sections, roads, tunnels and
 * message records. Each repository below reaches it through IGbjlDbContext. Model setup runs ABP's
 * base configuration first and then ConfigureGbjl.
 */
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Data;
using Volo.Abp.EntityFrameworkCore;
using Zalvotia.Ics.Gbjl.Records;
using Zalvotia.Ics.Gbjl.Infos;

namespace Zalvotia.Ics.Gbjl.EntityFrameworkCore;

[ConnectionStringName("Gbjl")]
public class GbjlDbContext : AbpDbContext<GbjlDbContext>, IGbjlDbContext
{
        public DbSet<GbjlMember> GbjlMembers { get; set; }
        public DbSet<GbjlDailyRecord> GbjlDailyRecords { get; set; }
        public DbSet<GbjlProject> GbjlProjects { get; set; }
        public DbSet<GbjlSection> GbjlSections { get; set; }
        public DbSet<GbjlDepartment> GbjlDepartments { get; set; }
        public DbSet<GbjlJob> GbjlJobs { get; set; }
        public DbSet<GbjlRoad> GbjlRoads { get; set; }
        public DbSet<GbjlTunnel> GbjlTunnels { get; set; }
        public DbSet<GbjlWeixinMember> GbjlWeixinMembers { get; set; }
        public DbSet<GbjlMessageRecord> GbjlMessageRecords { get; set; }
    public GbjlDbContext(DbContextOptions<GbjlDbContext> options)
        : base(options)
    {
    }

    protected override void OnModelCreating(ModelBuilder builder)
    {
        base.OnModelCreating(builder);
        // This runs after the base call, so the module's own mappings are added on top of ABP's
        // standard model setup.
        builder.ConfigureGbjl();
    }
}

/*
 * A section that belongs to a tenant and refers to its project. Detailed reads load Project and
 * plain reads leave it null; the repository adds a tenant list call.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.MultiTenancy;

namespace Zalvotia.Ics.Gbjl.Infos;

/// <summary>
/// 部门信息 (a section of a project)
/// </summary>
public class GbjlSection : Entity<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }

    public GbjlProject? Project { get; set; }
}

public interface IGbjlSectionRepository : IRepository<GbjlSection, Guid>
{
    Task<List<GbjlSection>> GetTenantListAsync(bool includeDetails = false, CancellationToken cancellationToken = default);
}

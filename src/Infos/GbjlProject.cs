/*
 * A project that belongs to a tenant. While the tenant filter is on, its reads are limited to rows
 * whose TenantId matches the current tenant.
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
/// 项目信息 (a project)
/// </summary>
public class GbjlProject : Entity<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }
}

public interface IGbjlProjectRepository : IRepository<GbjlProject, Guid>
{
    Task<List<GbjlProject>> GetTenantListAsync(bool includeDetails = false, CancellationToken cancellationToken = default);
}

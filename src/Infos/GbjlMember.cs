/*
 * A member that belongs to a tenant, can be soft-deleted, and links to an optional project,
 * section, department and job. Its repository adds lookups by code and phone number, checks on
 * them, and a tenant list call.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.MultiTenancy;

namespace Zalvotia.Ics.Gbjl.Infos;

/// <summary>
/// 参与人员信息 (a member); codes and phone numbers are looked up across tenants.
/// </summary>
public class GbjlMember : Entity<Guid>, IMultiTenant, ISoftDelete
{
    public Guid? TenantId { get; set; }

    public string? Code { get; set; }

    public string? PhoneNumber { get; set; }

    /// <summary>
    /// While the soft-delete filter is on, the context's query filter hides rows where this is
    /// true.
    /// </summary>
    public bool IsDeleted { get; set; }

    public GbjlProject? ProjectInfo { get; set; }

    public GbjlSection? SectionInfo { get; set; }

    public GbjlDepartment? DepartmentInfo { get; set; }

    public GbjlJob? JobInfo { get; set; }
}

public interface IGbjlMemberRepository : IRepository<GbjlMember, Guid>
{
    Task<bool> CheckCodeAsync(Guid id, string code);

    Task<GbjlMember> GetByCodeAsync(string code);

    Task<GbjlMember> GetByPhoneNumberAsync(string phoneNumber);

    Task<bool> CheckPhoneAsync(GbjlMember entity);

    Task<List<GbjlMember>> GetTenantListAsync(bool includeDetails = false, CancellationToken cancellationToken = default);
}

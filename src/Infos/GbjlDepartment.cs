/*
 * A department entity that carries only its Guid key, with a repository offering just the generic
 * calls.
 */
using System;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.Gbjl.Infos;

/// <summary>
/// 部门信息 (a department)
/// </summary>
public class GbjlDepartment : Entity<Guid>
{
}

public interface IGbjlDepartmentRepository : IRepository<GbjlDepartment, Guid>
{
}

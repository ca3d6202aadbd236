using System;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.Gbjl.Infos;

/// <summary>
/// 职务信息 (a job)
/// </summary>
public class GbjlJob : Entity<Guid>
{
}

public interface IGbjlJobRepository : IRepository<GbjlJob, Guid>
{
}

using System;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;
using Zalvotia.Ics.Gbjl.Infos;

namespace Zalvotia.Ics.Gbjl.Records;

/// <summary>
/// 日常记录信息 (a daily record of a member)
/// </summary>
public class GbjlDailyRecord : Entity<Guid>
{
    public GbjlMember? Member { get; set; }
}

public interface IGbjlDailyRecordRepository : IRepository<GbjlDailyRecord, Guid>
{
}

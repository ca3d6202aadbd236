using System;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;
using Zalvotia.Ics.Gbjl.Infos;

namespace Zalvotia.Ics.Gbjl.Records;

/// <summary>
/// 消息记录信息 (a message record of a member)
/// </summary>
public class GbjlMessageRecord : Entity<Guid>
{
    public GbjlMember? Member { get; set; }
}

public interface IGbjlMessageRecordRepository : IRepository<GbjlMessageRecord, Guid>
{
}

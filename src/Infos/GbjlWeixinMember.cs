using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.Gbjl.Infos;

/// <summary>
/// 微信群人员信息 (a WeChat group member, keyed by a string the caller chooses)
/// </summary>
public class GbjlWeixinMember : Entity<string>
{
}

public interface IGbjlWeixinMemberRepository : IRepository<GbjlWeixinMember, string>
{
}

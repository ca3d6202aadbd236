using System;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.Gbjl.Infos;

/// <summary>
/// 道路信息 (a road, in a section)
/// </summary>
public class GbjlRoad : Entity<Guid>
{
    public GbjlSection? SectionInfo { get; set; }
}

public interface IGbjlRoadRepository : IRepository<GbjlRoad, Guid>
{
}

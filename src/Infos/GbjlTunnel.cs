using System;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.Gbjl.Infos;

/// <summary>
/// 隧道信息 (a tunnel, between two roads)
/// </summary>
public class GbjlTunnel : Entity<Guid>
{
    public GbjlRoad? StartRoad { get; set; }

    public GbjlRoad? EndRoad { get; set; }
}

public interface IGbjlTunnelRepository : IRepository<GbjlTunnel, Guid>
{
}

/*
 * Eager-loads both road ends of a GbjlTunnel, StartRoad and EndRoad, when include is true. The
 * included roads' own SectionInfo is not loaded, because no ThenInclude follows.
 */
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Zalvotia.Ics.Gbjl.Infos {
    public static class GbjlTunnelEfCoreQueryableExtensions {

        public static IQueryable<GbjlTunnel> IncludeDetails(this IQueryable<GbjlTunnel> queryable, bool include = true)
        {
            if (!include)
            {
                return queryable;
            }

            return queryable
                .Include(x => x.StartRoad)
                .Include(x => x.EndRoad)
                ;
        }
    }
}

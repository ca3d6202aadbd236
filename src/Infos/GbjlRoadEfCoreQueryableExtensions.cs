/*
 * Eager-loads each GbjlRoad's SectionInfo when include is true. Passing false returns the query
 * untouched, so a caller can skip that join.
 */
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Zalvotia.Ics.Gbjl.Infos {
    public static class GbjlRoadEfCoreQueryableExtensions {

        public static IQueryable<GbjlRoad> IncludeDetails(this IQueryable<GbjlRoad> queryable, bool include = true)
        {
            if (!include)
            {
                return queryable;
            }

            return queryable
                .Include(x => x.SectionInfo)
                ;
        }
    }
}

/*
 * Eager-loads the Project of each GbjlSection when include is true; with false the query is
 * returned as it came in.
 */
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Zalvotia.Ics.Gbjl.Infos {
    public static class GbjlSectionEfCoreQueryableExtensions {

        public static IQueryable<GbjlSection> IncludeDetails(this IQueryable<GbjlSection> queryable, bool include = true)
        {
            if (!include)
            {
                return queryable;
            }

            return queryable
                .Include(x => x.Project)
                ;
        }
    }
}

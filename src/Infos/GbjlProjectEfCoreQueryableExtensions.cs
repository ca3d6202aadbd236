/*
 * Supplies the IncludeDetails extension that GbjlProjectRepository calls; the query comes back
 * unchanged whatever include is.
 */
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Zalvotia.Ics.Gbjl.Infos {
    public static class GbjlProjectEfCoreQueryableExtensions {

        public static IQueryable<GbjlProject> IncludeDetails(this IQueryable<GbjlProject> queryable, bool include = true)
        {
            return queryable;
        }
    }
}

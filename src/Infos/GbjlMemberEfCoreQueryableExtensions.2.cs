using System.Linq;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Zalvotia.Ics.Gbjl.Infos {
    /// <summary>
    /// Adds no includes, so member detail queries load no related data.
    /// </summary>
    public static class GbjlMemberEfCoreQueryableExtensions {

        public static IQueryable<GbjlMember> IncludeDetails(this IQueryable<GbjlMember> queryable, bool include = true)
        {
            return queryable;
        }
    }
}

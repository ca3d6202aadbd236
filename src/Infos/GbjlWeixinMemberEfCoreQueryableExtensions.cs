/*
 * Gives GbjlWeixinMember the IncludeDetails extension its repository calls; it adds nothing and
 * ignores include.
 */
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Zalvotia.Ics.Gbjl.Infos {
    public static class GbjlWeixinMemberEfCoreQueryableExtensions {

        public static IQueryable<GbjlWeixinMember> IncludeDetails(this IQueryable<GbjlWeixinMember> queryable, bool include = true)
        {
            return queryable;
        }
    }
}

/*
 * Adds an IncludeDetails extension that makes GbjlMember queries eager-load the member's project,
 * section, department and job navigations, and leaves the query alone when include is false.
 */
using Microsoft.EntityFrameworkCore;
using System.Linq;
using Zalvotia.Ics.Gbjl.EntityFrameworkCore;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Zalvotia.Ics.Gbjl.Infos;

public static class GbjlMemberEfCoreQueryableExtensions
{
    public static IQueryable<GbjlMember> IncludeDetails(this IQueryable<GbjlMember> queryable, bool include = true)
    {
        if (!include)
        {
            return queryable;
        }

        return queryable
            .Include(x => x.ProjectInfo)
            .Include(x => x.SectionInfo)
            .Include(x => x.DepartmentInfo)
            .Include(x => x.JobInfo);
    }
}

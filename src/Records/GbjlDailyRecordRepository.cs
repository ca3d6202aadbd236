/*
 * Gives GbjlDailyRecord an EF Core repository whose WithDetailsAsync eager-loads the record's
 * Member together with that member's project, section, department and job. It does this by passing
 * the base queryable through IncludeDetails with its default true flag.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Threading.Tasks;
using Zalvotia.Ics.Gbjl.EntityFrameworkCore;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Zalvotia.Ics.Gbjl.Records;

public static class GbjlDailyRecordEfCoreQueryableExtensions
{
    public static IQueryable<GbjlDailyRecord> IncludeDetails(this IQueryable<GbjlDailyRecord> queryable, bool include = true)
    {
        if (!include)
        {
            return queryable;
        }

        // Each Include walks through Member, so EF Core loads Member as well as the named
        // navigation; the null-forgiving operator only silences nullable warnings inside the
        // expression tree.
        return queryable
            .Include(x => x.Member!.ProjectInfo)
            .Include(x => x.Member!.SectionInfo)
            .Include(x => x.Member!.DepartmentInfo)
            .Include(x => x.Member!.JobInfo);
    }
}
public class GbjlDailyRecordRepository : EfCoreRepository<IGbjlDbContext, GbjlDailyRecord, Guid>, IGbjlDailyRecordRepository
{
    public GbjlDailyRecordRepository(IDbContextProvider<IGbjlDbContext> dbContextProvider) : base(dbContextProvider)
    {
    }
    public override async Task<IQueryable<GbjlDailyRecord>> WithDetailsAsync()
    {
        return (await GetQueryableAsync()).IncludeDetails();
    }
}

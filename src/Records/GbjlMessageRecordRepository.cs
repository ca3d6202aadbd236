/*
 * Gives GbjlMessageRecord an EF Core repository over IGbjlDbContext. WithDetailsAsync runs the
 * base queryable through IncludeDetails, so detailed queries bring back the record's Member along
 * with the member's project, section, department and job.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Threading.Tasks;
using Zalvotia.Ics.Gbjl.EntityFrameworkCore;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Zalvotia.Ics.Gbjl.Records;

public static class GbjlMessageRecordEfCoreQueryableExtensions
{
    public static IQueryable<GbjlMessageRecord> IncludeDetails(this IQueryable<GbjlMessageRecord> queryable, bool include = true)
    {
        // Passing false returns the query with no Include at all, so not even Member is joined.
        if (!include)
        {
            return queryable;
        }

        return queryable
            .Include(x => x.Member!.ProjectInfo)
            .Include(x => x.Member!.SectionInfo)
            .Include(x => x.Member!.DepartmentInfo)
            .Include(x => x.Member!.JobInfo);
    }
}
public class GbjlMessageRecordRepository : EfCoreRepository<IGbjlDbContext, GbjlMessageRecord, Guid>, IGbjlMessageRecordRepository
{
    public GbjlMessageRecordRepository(IDbContextProvider<IGbjlDbContext> dbContextProvider) : base(dbContextProvider)
    {
    }

    /// <summary>
    /// Overrides the base method so that detailed queries carry the member joins built above.
    /// </summary>
    public override async Task<IQueryable<GbjlMessageRecord>> WithDetailsAsync()
    {
        return (await GetQueryableAsync()).IncludeDetails();
    }
}

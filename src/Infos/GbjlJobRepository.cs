/*
 * Gives GbjlJob an EF Core repository over IGbjlDbContext. WithDetailsAsync passes the base
 * queryable through IncludeDetails, which returns it as it came, so detailed and plain queries are
 * the same.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Threading.Tasks;
using Zalvotia.Ics.Gbjl.EntityFrameworkCore;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Zalvotia.Ics.Gbjl.Infos;

public static class GbjlJobEfCoreQueryableExtensions
{
    /// <summary>
    /// Returns the input untouched for true and false alike.
    /// </summary>
    public static IQueryable<GbjlJob> IncludeDetails(this IQueryable<GbjlJob> queryable, bool include = true)
    {
        return queryable;
    }
}
public class GbjlJobRepository : EfCoreRepository<IGbjlDbContext, GbjlJob, Guid>, IGbjlJobRepository
{
    public GbjlJobRepository(IDbContextProvider<IGbjlDbContext> dbContextProvider) : base(dbContextProvider)
    {
    }
    public override async Task<IQueryable<GbjlJob>> WithDetailsAsync()
    {
        return (await GetQueryableAsync()).IncludeDetails();
    }
}

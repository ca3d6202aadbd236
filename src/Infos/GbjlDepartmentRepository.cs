/*
 * Gives GbjlDepartment an EF Core repository over IGbjlDbContext. Its detailed query is the plain
 * entity query, because the IncludeDetails extension here hands the query back unchanged whatever
 * flag is passed.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Zalvotia.Ics.Gbjl.EntityFrameworkCore;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Zalvotia.Ics.Gbjl.Infos;

public static class GbjlDepartmentEfCoreQueryableExtensions
{
    /// <summary>
    /// The include flag is ignored for both true and false, and no navigation is eager-loaded.
    /// </summary>
    public static IQueryable<GbjlDepartment> IncludeDetails(this IQueryable<GbjlDepartment> queryable, bool include = true)
    {
        return queryable;
    }
}
public class GbjlDepartmentRepository : EfCoreRepository<IGbjlDbContext, GbjlDepartment, Guid>, IGbjlDepartmentRepository
{
    public GbjlDepartmentRepository(IDbContextProvider<IGbjlDbContext> dbContextProvider) : base(dbContextProvider)
    {
    }
    public override async Task<IQueryable<GbjlDepartment>> WithDetailsAsync()
    {
        return (await GetQueryableAsync()).IncludeDetails();
    }
}

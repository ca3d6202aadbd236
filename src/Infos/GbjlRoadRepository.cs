/*
 * Repository for GbjlRoad that only overrides WithDetailsAsync. Every ABP detail query on roads
 * therefore loads SectionInfo. Nothing here turns off the multi-tenant filter.
 */
using System;
using System.Linq;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp;
using Volo.Abp.MultiTenancy;
using Zalvotia.Ics.Gbjl.EntityFrameworkCore;

namespace Zalvotia.Ics.Gbjl.Infos
{
    public class GbjlRoadRepository : EfCoreRepository<IGbjlDbContext, GbjlRoad, Guid>, IGbjlRoadRepository
    {
        public GbjlRoadRepository(IDbContextProvider<IGbjlDbContext> dbContextProvider)
            : base(dbContextProvider)
        {
        }

        public override async Task<IQueryable<GbjlRoad>> WithDetailsAsync()
        {
            // The default include = true is used here, so SectionInfo is always joined in detail
            // queries.
            return (await GetQueryableAsync()).IncludeDetails();
        }


    }
}

/*
 * Repository for GbjlWeixinMember, keyed by string rather than Guid. Lookups such as GetAsync and
 * FindAsync therefore take a string id. WithDetailsAsync adds no related data, and the tenant
 * filter stays on.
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
    public class GbjlWeixinMemberRepository : EfCoreRepository<IGbjlDbContext, GbjlWeixinMember, string>, IGbjlWeixinMemberRepository
    {
        public GbjlWeixinMemberRepository(IDbContextProvider<IGbjlDbContext> dbContextProvider)
            : base(dbContextProvider)
        {
        }

        public override async Task<IQueryable<GbjlWeixinMember>> WithDetailsAsync()
        {
            return (await GetQueryableAsync()).IncludeDetails();
        }


    }
}

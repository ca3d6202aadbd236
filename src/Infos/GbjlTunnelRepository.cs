/*
 * Repository for GbjlTunnel whose only override is WithDetailsAsync. ABP detail queries on tunnels
 * therefore bring both StartRoad and EndRoad. All other behaviour, including the tenant filter, is
 * left to EfCoreRepository.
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
    public class GbjlTunnelRepository : EfCoreRepository<IGbjlDbContext, GbjlTunnel, Guid>, IGbjlTunnelRepository
    {
        public GbjlTunnelRepository(IDbContextProvider<IGbjlDbContext> dbContextProvider)
            : base(dbContextProvider)
        {
        }

        public override async Task<IQueryable<GbjlTunnel>> WithDetailsAsync()
        {
            // IncludeDetails is called with include left at true, so both road joins are always
            // added here.
            return (await GetQueryableAsync()).IncludeDetails();
        }


    }
}

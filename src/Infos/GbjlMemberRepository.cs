/*
 * Repository for GbjlMember that adds lookups by code and by phone number, a phone uniqueness
 * check and a list across all tenants. Each of these switches off the IMultiTenant data filter
 * inside a using block and awaits its query before the block ends, so every search spans all
 * tenants and the filter is back on afterwards. InsertAsync and UpdateAsync both run
 * BeforeChangeAsync first, so a phone number already held by another member stops the write before
 * it reaches the base repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using System.Threading;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp;
using Volo.Abp.MultiTenancy;
using Zalvotia.Ics.Gbjl.EntityFrameworkCore;

namespace Zalvotia.Ics.Gbjl.Infos
{
    public class GbjlMemberRepository : EfCoreRepository<IGbjlDbContext, GbjlMember, Guid>, IGbjlMemberRepository
    {
        public GbjlMemberRepository(IDbContextProvider<IGbjlDbContext> dbContextProvider)
            : base(dbContextProvider)
        {
        }

        public override async Task<IQueryable<GbjlMember>> WithDetailsAsync()
        {
            return (await GetQueryableAsync()).IncludeDetails();
        }



        /// <summary>
        /// Returns true when a member with a different Id already has this code in any tenant.
        /// Passing the member's own Id leaves that member out, so keeping an unchanged code during
        /// an update does not count as a clash.
        /// </summary>
        public virtual async Task<bool> CheckCodeAsync(Guid id, string code)
        {
            using (DataFilter.Disable<IMultiTenant>())
            {
                var query = (await GetQueryableAsync()).Where(_ => _.Id != id && _.Code == code);
                return await AsyncExecuter.AnyAsync(query);
            }
        }

         /// <summary>
         /// Returns the first member with this code from any tenant, with details loaded through
         /// WithDetailsAsync and IncludeDetails, or null if none matches.
         /// </summary>
         public virtual async Task<GbjlMember> GetByCodeAsync(string code)
        {
            using (DataFilter.Disable<IMultiTenant>())
            {
                var query = (await WithDetailsAsync()).Where(_ => _.Code == code);
                return await AsyncExecuter.FirstOrDefaultAsync(query);
            }
        }


        /// <summary>
        /// Same cross-tenant lookup by phone number, but it uses the plain queryable, so no related
        /// data is loaded; it gives null when nothing matches.
        /// </summary>
        public virtual async Task<GbjlMember> GetByPhoneNumberAsync(string phoneNumber)
        {
            using (DataFilter.Disable<IMultiTenant>())
            {
                var query = (await GetQueryableAsync()).Where(_ => _.PhoneNumber == phoneNumber);
                return await AsyncExecuter.FirstOrDefaultAsync(query);
            }
        }


        /// <summary>
        /// True when another member (different Id) in any tenant has the same phone number, so
        /// re-saving a member with its own number passes.
        /// </summary>
        public virtual async Task<bool> CheckPhoneAsync(GbjlMember entity)
        {
            using (DataFilter.Disable<IMultiTenant>())
            {
                var query = (await GetQueryableAsync()).Where(_ => _.Id != entity.Id && _.PhoneNumber == entity.PhoneNumber);
                return await AsyncExecuter.AnyAsync(query);
            }
        }

        /// <summary>
        /// Checks only rows that are not soft-deleted and have a non-empty phone number. Example:
        /// member A in tenant 1 holds phone X, and saving member B in tenant 2 with phone X throws
        /// "PhoneNumberExist" with code "Gbjl:100001" and the number in its data, because the check
        /// ignores tenants.
        /// </summary>
        protected virtual async Task BeforeChangeAsync(GbjlMember entity)
        {
            if (!entity.IsDeleted)
            {
                if (!string.IsNullOrEmpty(entity.PhoneNumber))
                {
                    if (await CheckPhoneAsync(entity))
                    {
                        throw new UserFriendlyException("PhoneNumberExist", "Gbjl:100001")
                                .WithData("PhoneNumber", entity.PhoneNumber);
                    }
                }
            }
        }

        public override async Task<GbjlMember> InsertAsync(GbjlMember entity, bool autoSave = false, CancellationToken cancellationToken = default)
        {
            // The check must come first, so a duplicate throws before the entity is added to the
            // context or saved.
            await BeforeChangeAsync(entity);
            return await base.InsertAsync(entity, autoSave, cancellationToken);
        }

        public override async Task<GbjlMember> UpdateAsync(GbjlMember entity, bool autoSave = false, CancellationToken cancellationToken = default)
        {
            await BeforeChangeAsync(entity);
            return await base.UpdateAsync(entity, autoSave, cancellationToken);
        }

        /// <summary>
        /// Lists members of every tenant, and includeDetails picks WithDetailsAsync over the plain
        /// query in the base method.
        /// </summary>
        public virtual async Task<List<GbjlMember>> GetTenantListAsync(bool includeDetails = false, CancellationToken cancellationToken = default)
        {
            using (DataFilter.Disable<IMultiTenant>())
            {
                return await base.GetListAsync(includeDetails, cancellationToken);
            }
        }
    }
}

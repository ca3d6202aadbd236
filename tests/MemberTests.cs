/*
 * Checks how the member repository treats phone numbers, code and phone lookups, and tenant
 * filtering, using services resolved from scopes bound to a chosen tenant. The phone checks show
 * that a phone held by one tenant's live member blocks inserts and updates in any other tenant,
 * while lookups reach across tenants and plain lists stay inside the current one. Each test makes
 * fresh tenant ids, codes and random phones, so rows left by other tests in the same database
 * don't interfere.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Xunit;
using Zalvotia.Ics.Gbjl.Infos;

namespace Zalvotia.Ics.Gbjl;

public class MemberTests : GbjlTestBase
{
    /// <summary>
    /// The range passed to NextInt64 yields a 10-digit number, so with the leading "1" the result
    /// is an 11-digit string. For example, 3456789012 becomes "13456789012".
    /// </summary>
    private static string NewPhone() => "1" + Random.Shared.NextInt64(1_000_000_000, 9_999_999_999);

    /// <summary>
    /// The entity's TenantId and the scope's tenant are set to the same value, so the row and the
    /// ambient tenant agree during the insert.
    /// </summary>
    private Task<GbjlMember> InsertAsync(Guid? tenantId, GbjlMember member)
    {
        member.TenantId = tenantId;
        return Scope(tenantId).GetRequiredService<IGbjlMemberRepository>().InsertAsync(member);
    }

    [Fact]
    public async Task Phone_Held_In_Another_Tenant_Is_Rejected_On_Insert_And_Update()
    {
        var phone = NewPhone();
        await InsertAsync(Guid.NewGuid(), new GbjlMember { PhoneNumber = phone });

        var otherTenant = Guid.NewGuid();
        // The second tenant has no member of its own with this phone, yet the insert fails because
        // the phone is checked across tenants.
        var exception = await Assert.ThrowsAsync<UserFriendlyException>(() => InsertAsync(otherTenant, new GbjlMember { PhoneNumber = phone }));
        Assert.Equal("Gbjl:100001", exception.Code);
        // The exception carries the conflicting phone in Data under "PhoneNumber", alongside the
        // error code.
        Assert.Equal(phone, exception.Data["PhoneNumber"]);

        // The update path is checked too: the member is stored with a fresh phone and then
        // switched to the phone that is already taken.
        var member = await InsertAsync(otherTenant, new GbjlMember { PhoneNumber = NewPhone() });
        member.PhoneNumber = phone;
        await Assert.ThrowsAsync<UserFriendlyException>(() => Scope(otherTenant).GetRequiredService<IGbjlMemberRepository>().UpdateAsync(member));
    }

    [Fact]
    public async Task Own_Phone_Blank_Phone_And_Deleted_Member_Pass()
    {
        var phone = NewPhone();
        // With a null tenant, the member and scope are both unbound to any tenant.
        var member = await InsertAsync(null, new GbjlMember { PhoneNumber = phone, Code = "kept" });
        member.Code = "changed";
        // Updating a member whose phone is unchanged must pass, so the check excludes the member's
        // own row.
        await Scope().GetRequiredService<IGbjlMemberRepository>().UpdateAsync(member);

        // A soft-deleted member reusing a live phone is accepted.
        await InsertAsync(null, new GbjlMember { PhoneNumber = phone, IsDeleted = true });
        await InsertAsync(null, new GbjlMember { PhoneNumber = "" });
        // A second empty phone is accepted, so blank phones are not counted as duplicates.
        await InsertAsync(null, new GbjlMember { PhoneNumber = "" });
    }

    [Fact]
    public async Task Lookups_Find_Members_Of_Any_Tenant()
    {
        var code = Guid.NewGuid().ToString();
        var phone = NewPhone();
        var tenantId = Guid.NewGuid();
        var services = Scope(tenantId);
        var member = await services.GetRequiredService<IGbjlMemberRepository>().InsertAsync(new GbjlMember
        {
            TenantId = tenantId, Code = code, PhoneNumber = phone,
            ProjectInfo = new GbjlProject { TenantId = tenantId },
            SectionInfo = new GbjlSection { TenantId = tenantId },
            DepartmentInfo = new GbjlDepartment(),
            JobInfo = new GbjlJob()
        });

        // The repository is bound to a third, unrelated tenant, so any hit below proves the
        // lookups ignore the tenant filter.
        var members = Scope(Guid.NewGuid()).GetRequiredService<IGbjlMemberRepository>();
        // CheckCodeAsync returns true when a member with a different id already holds the code.
        Assert.True(await members.CheckCodeAsync(Guid.NewGuid(), code));
        // It returns false when the only holder is the member being checked.
        Assert.False(await members.CheckCodeAsync(member.Id, code));
        var found = await members.GetByCodeAsync(code);
        Assert.Equal(member.Id, found.Id);
        // GetByCodeAsync loads the project, section, department and job navigations along with the
        // member.
        Assert.NotNull(found.ProjectInfo);
        Assert.NotNull(found.SectionInfo);
        Assert.NotNull(found.DepartmentInfo);
        Assert.NotNull(found.JobInfo);
        Assert.Equal(member.Id, (await members.GetByPhoneNumberAsync(phone)).Id);
        Assert.True(await members.CheckPhoneAsync(new GbjlMember { PhoneNumber = phone }));

        Assert.False(await members.CheckCodeAsync(Guid.NewGuid(), "no such code"));
        Assert.Null(await members.GetByCodeAsync("no such code"));
        Assert.Null(await members.GetByPhoneNumberAsync("no such phone"));
        // Passing the member itself returns false, so its own phone is not a conflict.
        Assert.False(await members.CheckPhoneAsync(member));
    }

    [Fact]
    public async Task Tenant_Lists_Hold_Every_Tenant_And_Plain_Lists_The_Current_One()
    {
        Guid tenantA = Guid.NewGuid(), tenantB = Guid.NewGuid();
        var memberA = await InsertAsync(tenantA, new GbjlMember());
        var memberB = await InsertAsync(tenantB, new GbjlMember());
        var projectA = await Scope().GetRequiredService<IGbjlProjectRepository>().InsertAsync(new GbjlProject { TenantId = tenantA });
        var projectB = await Scope().GetRequiredService<IGbjlProjectRepository>().InsertAsync(new GbjlProject { TenantId = tenantB });
        var sectionA = await Scope().GetRequiredService<IGbjlSectionRepository>().InsertAsync(new GbjlSection { TenantId = tenantA });
        var sectionB = await Scope().GetRequiredService<IGbjlSectionRepository>().InsertAsync(new GbjlSection { TenantId = tenantB });

        var services = Scope(tenantA);
        var members = services.GetRequiredService<IGbjlMemberRepository>();
        var projects = services.GetRequiredService<IGbjlProjectRepository>();
        var sections = services.GetRequiredService<IGbjlSectionRepository>();
        // GetListAsync returns only tenant A's single row, because each tenant id here is new.
        Assert.Equal(new[] { memberA.Id }, (await members.GetListAsync()).Select(x => x.Id));
        Assert.Equal(new[] { projectA.Id }, (await projects.GetListAsync()).Select(x => x.Id));
        Assert.Equal(new[] { sectionA.Id }, (await sections.GetListAsync()).Select(x => x.Id));
        // Assert.Subset checks that both ids appear in the tenant list. It does not require
        // equality, since other tests' rows from other tenants are listed too.
        Assert.Subset((await members.GetTenantListAsync()).Select(x => x.Id).ToHashSet(), new[] { memberA.Id, memberB.Id }.ToHashSet());
        Assert.Subset((await projects.GetTenantListAsync()).Select(x => x.Id).ToHashSet(), new[] { projectA.Id, projectB.Id }.ToHashSet());
        Assert.Subset((await sections.GetTenantListAsync()).Select(x => x.Id).ToHashSet(), new[] { sectionA.Id, sectionB.Id }.ToHashSet());
    }
}

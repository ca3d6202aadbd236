/*
 * Tests the position record repository. Fixes are stored per member in a table that
 * CreateTableAsync(memberId) must create before inserts succeed. The tests read fixes back by time
 * range and by daily id, and show that inserting without a table returns null and logs an error
 * instead of throwing.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Testing;
using Xunit;
using Zalvotia.Ics.Gbjl.Records;

namespace Zalvotia.Ics.Gbjl;

public class PositionTests : GbjlTestBase
{
    private static readonly DateTime Start = new(2026, 12, 1, 8, 0, 0);

    /// <summary>
    /// Builds a fix with a new id and fixed coordinate and motion values, so only the time and
    /// daily id differ between fixes.
    /// </summary>
    private static GbjlPositionRecord Fix(DateTime time, Guid? dailyId = null) => new()
    {
        Id = Guid.NewGuid(), DailyId = dailyId, RecordTime = time,
        Latitude = 31.230416, Longitude = 121.473701, Accuracy = 4.5, Speed = 1.25, Altitude = 12
    };

    [Fact]
    public async Task Fixes_Are_Stored_And_Read_Back_By_Time_And_By_Day()
    {
        var positions = Scope().GetRequiredService<IGbjlPositionRecordRepository>();
        var memberId = Guid.NewGuid();
        var dailyId = Guid.NewGuid();
        await positions.CreateTableAsync(memberId);
        var fix = Fix(Start, dailyId);
        // InsertAsync returns the very instance it was given.
        Assert.Same(fix, await positions.InsertAsync(memberId, fix));

        var read = Assert.Single(await positions.GetListAsync(memberId, Start, Start.AddHours(1)));
        // A strict equivalence check shows every property round-trips unchanged.
        Assert.Equivalent(fix, read, strict: true);
        Assert.Equivalent(fix, Assert.Single(await positions.GetListAsync(memberId, dailyId)), strict: true);
    }

    [Fact]
    public async Task Fixes_Stay_In_Their_Range_Day_And_Member()
    {
        var positions = Scope().GetRequiredService<IGbjlPositionRecordRepository>();
        Guid memberId = Guid.NewGuid(), otherMemberId = Guid.NewGuid(), dailyId = Guid.NewGuid();
        // No table exists yet for this member, so the insert returns null and writes exactly one
        // Error-level log entry under the repository's category.
        Assert.Null(await positions.InsertAsync(memberId, Fix(Start)));
        var failure = Assert.Single(Scope().GetFakeLogCollector().GetSnapshot(), x => x.Category == typeof(GbjlPositionRecordRepository).FullName);
        Assert.Equal(LogLevel.Error, failure.Level);

        await positions.CreateTableAsync(memberId);
        await positions.CreateTableAsync(otherMemberId);
        var inRange = await positions.InsertAsync(memberId, Fix(Start, dailyId));
        // This fix lies exactly at the range end, Start plus one hour, so the read below shows the
        // upper bound is exclusive.
        await positions.InsertAsync(memberId, Fix(Start.AddHours(1), Guid.NewGuid()));
        await positions.InsertAsync(memberId, Fix(Start.AddMinutes(1)));
        await positions.InsertAsync(otherMemberId, Fix(Start, dailyId));
        // Calling CreateTableAsync again on an existing table leaves its rows in place, as the
        // count of 2 below confirms.
        await positions.CreateTableAsync(memberId);

        var inHour = await positions.GetListAsync(memberId, Start, Start.AddHours(1));
        Assert.Equal(2, inHour.Count);
        Assert.DoesNotContain(inHour, x => x.RecordTime == Start.AddHours(1));
        // The other member has a fix with the same daily id, but only this member's fix is
        // returned.
        Assert.Equal(new[] { inRange.Id }, (await positions.GetListAsync(memberId, dailyId)).Select(x => x.Id));
        Assert.Single(await positions.GetListAsync(otherMemberId, Start, Start.AddHours(2)));
    }
}

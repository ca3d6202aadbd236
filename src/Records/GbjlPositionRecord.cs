/*
 * A position fix that EF does not map and that is kept in a table of its own for each member, so
 * every repository call takes the member's Id to reach that table. The example creates the table
 * before it inserts the member's first fix.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zalvotia.Ics.Gbjl.Records;

/// <summary>
/// 定位记录 (a position fix), one row of a member's own table; not mapped by EF.
/// </summary>
public class GbjlPositionRecord
{
    public Guid Id { get; set; }

    public Guid? DailyId { get; set; }

    public DateTime RecordTime { get; set; }

    public double Latitude { get; set; }

    public double Longitude { get; set; }

    public double Accuracy { get; set; }

    public double Speed { get; set; }

    /// <summary>
    /// Whole metres, unlike the other measurements, which are doubles.
    /// </summary>
    public int Altitude { get; set; }
}

public interface IGbjlPositionRecordRepository
{
    Task CreateTableAsync(Guid memberId);

    Task<GbjlPositionRecord> InsertAsync(Guid memberId, GbjlPositionRecord entity);

    Task<List<GbjlPositionRecord>> GetListAsync(Guid memberId, DateTime startTime, DateTime endTime);

    /// <summary>
    /// Lists the member's fixes whose DailyId ties them to the given daily record.
    /// </summary>
    Task<List<GbjlPositionRecord>> GetListAsync(Guid memberId, Guid dailyId);
}

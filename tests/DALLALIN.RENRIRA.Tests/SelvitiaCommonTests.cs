/*
 * Serializes and reads a small Sample with DefaultJsonSetting to pin how values are written and
 * how loose input is read. It also checks MathUtil's rounding and its zero-divisor cases.
 */
using DALLALIN.RENRIRA.SELVITIA.Common.Json;
using DALLALIN.RENRIRA.SELVITIA.Common.Utils;
using Newtonsoft.Json;
using Xunit;

namespace DALLALIN.RENRIRA.Tests;

/// <summary>
/// The JSON settings every request and response of the SELVITIA app goes through, and the rounding rules of MathUtil.
/// </summary>
public class SelvitiaCommonTests
{
    private class Sample
    {
        public long bigId { get; set; }
        public long smallId { get; set; }
        public string date { get; set; }
        public DateTime time { get; set; }
        public decimal amount { get; set; }
        public int count { get; set; }
        public int? optional { get; set; }
    }

    [Fact]
    public void DefaultSettingWritesTheWireForm()
    {
        var json = JsonConvert.SerializeObject(new Sample
        {
            bigId = 12345678901234,
            smallId = 9999999999999,
            date = "1900-01-01",
            time = new DateTime(2024, 5, 6, 7, 8, 9),
        }, DefaultJsonSetting.GetDefaultSetting());

        // The larger long is written as a quoted string, while 9999999999999 stays a number.
        Assert.Contains("\"bigId\":\"12345678901234\"", json);
        Assert.Contains("\"smallId\":9999999999999", json);
        // A date string of 1900-01-01 is written as empty.
        Assert.Contains("\"date\":\"\"", json);
        Assert.Contains("\"time\":\"2024-05-06 07:08:09\"", json);
    }

    [Fact]
    public void DefaultSettingReadsLooseValues()
    {
        var sample = JsonConvert.DeserializeObject<Sample>(
            "{\"bigId\":\"12345678901234\",\"time\":\"2024-05-06 24:00:00\",\"amount\":\"12.50\",\"count\":\"x\",\"optional\":null}",
            DefaultJsonSetting.GetDefaultSetting());

        Assert.Equal(12345678901234, sample.bigId);
        // An hour of 24 is read as the last second of the same day.
        Assert.Equal(new DateTime(2024, 5, 6, 23, 59, 59), sample.time);
        // The quoted "12.50" is read as a decimal.
        Assert.Equal(12.50m, sample.amount);
        // The unparsable "x" yields 0 rather than an exception.
        Assert.Equal(0, sample.count);
        Assert.Null(sample.optional);
    }

    [Fact]
    public void MathUtilRoundsOnceAndGuardsZero()
    {
        // 0.005 × 1 gives 0.01, so a midpoint rounds away from zero rather than to even.
        Assert.Equal(0.01m, MathUtil.Multiply2Fix(0.005m, 1m));
        Assert.Equal(3.3333m, MathUtil.Divide4Fix(10m, 3m));
        // A zero divisor returns the dividend, 5; with a third argument of 0m the same division
        // throws.
        Assert.Equal(5m, MathUtil.Divide4Fix(5m, 0m));
        Assert.Throws<DivideByZeroException>(() => MathUtil.Divide4Fix(5m, 0m, 0m));
    }
}

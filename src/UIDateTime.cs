/*
 * Writes a DateTime or TimeSpan into a Text as zero-padded fields joined by colons, with an
 * optional prefix. Precision decides how many fields come before the seconds. One StringBuilder is
 * reused for every update. A call is skipped when its seconds field equals the one from the last
 * call.
 */
using System;
using System.Text;

using UnityEngine;
using UnityEngine.UI;

public class UIDateTime : MonoBehaviour
{
    public Text time;
    public UIDateTimePrecision precision;

    protected StringBuilder _builder;
    /// <summary>
    /// Starting at -1, which no seconds field can equal, makes the first update always write.
    /// </summary>
    protected int _previousSeconds = -1;
    protected string _prefix;

    void Awake()
    {
        _builder = new StringBuilder(8);
    }

    public void UpdateTime(DateTime dt)
    {
        // Only the seconds field is compared. A value whose seconds match the last call, such as
        // one exactly a minute later, is skipped, and a new prefix shows from the next change.
        if (dt.Second == _previousSeconds)
            return;

        _previousSeconds = dt.Second;
        // Setting Length to zero empties the builder so it can be reused without a new allocation.
        _builder.Length = 0;
        if (!string.IsNullOrEmpty(_prefix))
        {
            _builder.Append(_prefix);
        }

        // Precision counts extra fields before seconds: MINUTES adds minutes, HOURS hours, DAYS
        // days, e.g. DAYS gives "01:02:03:04".
        if (precision >= UIDateTimePrecision.DAYS)
        {
            // For a DateTime this is the day of the month, not a count of days.
            AddTime(dt.Day);
            _builder.Append(":");
        }
        if (precision >= UIDateTimePrecision.HOURS)
        {
            AddTime(dt.Hour);
            _builder.Append(":");
        }
        if (precision >= UIDateTimePrecision.MINUTES)
        {
            AddTime(dt.Minute);
            _builder.Append(":");
        }
        AddTime(dt.Second);

        time.text = _builder.ToString();
    }

    public void UpdateTime(TimeSpan ts)
    {
        // TimeSpan components are not totals. For example, 90 minutes has Hours 1 and Minutes 30.
        if (ts.Seconds == _previousSeconds)
            return;

        _previousSeconds = ts.Seconds;
        _builder.Length = 0;
        if (!string.IsNullOrEmpty(_prefix))
        {
            _builder.Append(_prefix);
        }

        if (precision >= UIDateTimePrecision.DAYS)
        {
            AddTime(ts.Days);
            _builder.Append(":");
        }
        if (precision >= UIDateTimePrecision.HOURS)
        {
            AddTime(ts.Hours);
            _builder.Append(":");
        }
        if (precision >= UIDateTimePrecision.MINUTES)
        {
            AddTime(ts.Minutes);
            _builder.Append(":");
        }
        AddTime(ts.Seconds);

        time.text = _builder.ToString();
    }

    public void SetPrefix(string p)
    {
        _prefix = p;
    }

    public void SetText(string text)
    {
        time.text = text;
    }

    /// <summary>
    /// Values below 10 get a leading zero. For example, 7 gives "07", 42 gives "42", and a value of
    /// 123 days is written in full. A negative value is appended as "0" after the pad, so -5 gives
    /// "00".
    /// </summary>
    protected void AddTime(int t)
    {
        if (t < 10)
        {
            _builder.Append('0');
        }
        _builder.Append(Mathf.Max(t, 0));
    }
}

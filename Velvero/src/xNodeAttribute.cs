/*
 * Declares attributes that mark network-synchronised classes and fields: a class-level one that
 * throttles sync checks by a frequency, and field-level ones that carry a size limit and a point
 * value.
 */
using System;

namespace Velvero
{
[AttributeUsage(AttributeTargets.Class)]
public class NETCLASSAttribute : Attribute
{
    protected float m_freq = 0.2f;                      // 0.2f : _second
    protected float m_last_sync_time = 0.0f;

    public float Freq { get { return m_freq; } }

    public NETCLASSAttribute() : this(0.2f) { }
    public NETCLASSAttribute(float freq)
    {
        this.m_freq = freq;
    }

    /// <summary>
    /// Returns true once at least Freq has passed since the last accepted time, then records that
    /// time. With a frequency of 0.2: at 0.1 it returns false, at 0.25 true, and the next true
    /// needs 0.45 or later. The state lives in this attribute instance, so throttling holds only
    /// while the caller keeps using the same instance.
    /// </summary>
    public bool IsSync(float time)
    {
        if (time < m_last_sync_time + m_freq)
            return false;

        m_last_sync_time = time;
        return true;
    }

}

[AttributeUsage(AttributeTargets.Field)]
public class NETAttribute : Attribute
{
    protected ulong m_max_size = 0;                     // 0	: infinity
    protected byte m_max_point = 4;                     // 0 ~ 7

    public ulong MaxSize { get { return m_max_size; } }
    public byte MaxPoint { get { return m_max_point; } }

    public NETAttribute() : this(0) { }
    public NETAttribute(uint max_size) : this(max_size, 4) { }
    public NETAttribute(uint max_size, byte max_point)
    {
        this.m_max_size = max_size;
        this.m_max_point = max_point;
    }
}

[AttributeUsage(AttributeTargets.Field)]
public class HOSTAttribute : NETAttribute
{
    /// <summary>
    /// Host and guest fields default to a size limit of 10000, while plain NET fields default to 0.
    /// </summary>
    public HOSTAttribute() : this(10000) { }
    public HOSTAttribute(uint max_size) : this(max_size, 4) { }
    public HOSTAttribute(uint max_size, byte max_point) : base(max_size, max_point) { }
}

[AttributeUsage(AttributeTargets.Field)]
public class GUESTAttribute : NETAttribute
{
    public GUESTAttribute() : this(10000) { }
    public GUESTAttribute(uint max_size) : this(max_size, 4) { }
    public GUESTAttribute(uint max_size, byte max_point) : base(max_size, max_point) { }
}

}

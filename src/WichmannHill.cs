/*
 * Generates pseudo-random doubles in [0, 1) with the MT19937 Mersenne Twister algorithm. A
 * constructor seeds the 624-word state through init_by_array. genrand_int32 regenerates the whole
 * state every 624 outputs and tempers each word it returns, and Random combines two of those
 * outputs into one double.
 */
using System;

public class WichmannHill
{
    static uint[] mag01 = new uint[2] { 0x0u, 0x9908b0dfu };

    private int index;
    private uint[] state = new uint[624];

    public WichmannHill(uint s)
    {
        uint[] keys = new uint[1] { s };
        init_by_array(keys, 1);
    }

    public WichmannHill(ulong s)
    {
        // The 64-bit seed is split into a low and a high word. When the high word is 0 only the
        // low word is used, so a ulong seed below 2^32 gives the same sequence as the uint
        // constructor with that value.
        uint[] keys = new uint[2] { (uint)(s & 0xFFFFFFFF), (uint)((s>>32) & 0xffffffff)  };
        if (keys[1] != 0)
            init_by_array(keys, 2);
        else
            init_by_array(keys, 1);
    }

    private uint genrand_int32()
    {
        uint y;
        // init_genrand leaves index at 624, so the first call regenerates the state before
        // returning anything.
        if (index >= 624)
        {
            int i = 0;
            for (; i < 227; ++i)
            {
                y = (state[i] & 0x80000000) | (state[i + 1] & 0x7fffffff);
                state[i] = state[i + 397] ^ (y >> 1) ^ mag01[y & 1];
            }
            for (; i < 623; ++i)
            {
                y = (state[i] & 0x80000000) | (state[i + 1] & 0x7fffffff);
                state[i] = state[(i + (397 - 624))] ^ (y >> 1) ^ mag01[y & 1];
            }
            y = (state[623] & 0x80000000) | (state[0] & 0x7fffffff);
            state[623] = state[396] ^ (y >> 1) ^ mag01[y & 1];

            index = 0;
        }

        y = state[index++];
        y ^= y >> 11;
        y ^= y << 7 & 2636928640u;
        y ^= y << 15 & 4022730752u;
        y ^= y >> 18;
        return y;
    }

    private void init_by_array(uint[] init_key, uint key_length)
    {
        init_genrand(19650218u);

        uint i = 1u;
        uint j = 0u;
        uint k = 624u > key_length ? 624u : key_length;

        for (; k != 0u; k--)
        {
            state[i] = (state[i] ^ ((state[i - 1u] ^ (state[i - 1u] >> 30)) * 1664525u)) + init_key[j] + j;
            state[i] &= 0xffffffffu;
            i++;
            j++;
            if (i >= 624u)
            {
                state[0] = state[623];
                i = 1u;
            }
            if (j >= key_length)
            {
                j = 0u;
            }
        }

        k = 623u;
        for (; k != 0u; k--)
        {
            state[i] = (state[i] ^ ((state[i - 1u] ^ (state[i - 1u] >> 30)) * 1566083941u)) - i;
            state[i] &= 0xffffffffu;
            i++;
            if (i >= 624u)
            {
                state[0] = state[623];
                i = 1u;
            }
        }

        state[0] = 0x80000000u;
    }

    public double Random()
    {
        uint a = genrand_int32() >> 5;
        uint b = genrand_int32() >> 6;
        // a keeps 27 bits and b keeps 26. a * 2^26 + b forms a 53-bit integer, which is scaled by
        // 2^-53, so the result lies in [0, 1) at full double precision.
        return (a * 67108864.0 + b) * (1.0 / 9007199254740992.0);
    }

    private void init_genrand(uint s)
    {
        state[0] = s & 0xffffffff;
        for (index = 1; index < 624; ++index)
        {
            state[index] = 1812433253u * (state[index - 1] ^ (state[index - 1] >> 30)) + ((uint)index);
            state[index] &= 0xffffffffu;
        }
    }
}

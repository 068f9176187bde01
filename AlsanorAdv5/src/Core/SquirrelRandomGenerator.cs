/*
 * Counter-based generator: each call hashes the seed with a counter that rises by one, so after
 * Init the same seed always gives the same sequence. The hash output is scaled into [0, 1) and
 * then mapped onto the requested range.
 */
namespace Alsanor.Adv5.Core {
using System;

public class SquirrelRandomGenerator : IRandomGenerator
{
    private uint seed;
    private uint count;

    public void Init( int seed ) {
        // Copies the int's bits into a uint without changing them, so -1 becomes 4294967295.
        this.seed = BitConverter.ToUInt32( BitConverter.GetBytes( seed ), 0 );
        count = 0;
    }

    public int Next( int maxValue ) {
        double next = Double();
        // Truncates toward zero. Example: with maxValue 10 and next 0.73 the result is 7, so the
        // value stays below maxValue.
        return (int) ( maxValue * next );
    }

    public int Next( int minValue , int maxValue ) {
        int range = maxValue - minValue;
        return minValue + Next( range );
    }

    public float NextFloat() {
        double next = Double();
        return (float) next;
    }

    public float NextFloat( float minValue , float maxValue ) {
        float range = maxValue - minValue;
        double next = Double();
        return minValue + (float) ( range * next );
    }

    private double Double() {
        double value = Squirrel3( count++ , this.seed );
        // Multiplying by 1/2^32 maps a uint to [0, 1); for example 2147483648 gives 0.5.
        return value * ( 1.0 / 4294967296.0 );
    }

    /// <summary>
    /// Mixes the counter and the seed with multiplications, additions and xor-shifts; all
    /// arithmetic wraps modulo 2^32.
    /// </summary>
    private static uint Squirrel3( uint n , uint seed ) {
        uint primeA = 0xB5297A4D; // 0b1011'0101'0010'1001'0111'1010'0100'1101
        uint primeB = 0x68E31DA4; // 0b0110'1000'1110'0011'0001'1101'1010'0100
        uint primeC = 0x1B56C4E9; // 0b0001'1011'0101'0110'1100'0100'1110'1001
        n *= primeA;
        n += seed;
        n ^= ( n >> 8 );
        n += primeB;
        n ^= ( n << 8 );
        n *= primeC;
        n ^= ( n >> 8 );
        return n;
    }
}
}

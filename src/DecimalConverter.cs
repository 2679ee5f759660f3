using System;
using System.Collections.Generic;
using System.Linq;

public sealed class DecimalConverter
{
    public DecimalConverter()
    { 
    
    }

    /// <summary>
    /// Converte il dato decimal in un array di byte
    /// </summary>
    public static Byte[] DecimalToBytes(decimal number)
    {
        // GetBits always returns four ints, so the result is always 16 bytes, in BitConverter's
        // machine byte order.
        Int32[] bits = Decimal.GetBits(number);
        List<byte> bytes = new List<byte>();
        for (int i = 0; i < bits.Length; i++)
        {
            bytes.AddRange(BitConverter.GetBytes(bits[i]));
        }
        return bytes.ToArray();
    }

    /// <summary>
    /// Ritorna un tipo decimal da un array di byte
    /// </summary>
    public static decimal BytesToDecimal(Byte[] decBytes)
    {
        // Only the 16-byte layout from DecimalToBytes is accepted; null input throws from Count().
        if (decBytes.Count() != 16)
        {
            throw new Exception("La lunghezza attesa non è 16 byte");
        }

        int[] bits = new int[4];
        for (int j = 0; j <= 15; j += 4)
        {
            bits[j / 4] = BitConverter.ToInt32(decBytes, j);
        }

        return new decimal(bits);
    }
}

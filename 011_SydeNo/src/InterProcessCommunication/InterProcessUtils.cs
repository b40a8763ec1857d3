/*
 * Writes each int in the list as four little-endian bytes and each double as eight, in list order,
 * and skips any other value type; the MemoryStream is read after the writer has closed it.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SydeNo.InterProcessCommunication;

public static class InterProcessUtils
{
    public static byte[] GetSmallMessage(List<ValueType> list)
    {
        var memoryStream = new MemoryStream();
        using (var writer = new BinaryWriter(memoryStream))
        {
            foreach (var i in list)
            {
                if (i is int x)
                {
                    writer.Write(x);
                }
                else if (i is double y)
                {
                    writer.Write(y);
                }
            }
        }
        return memoryStream.ToArray();
    }
}

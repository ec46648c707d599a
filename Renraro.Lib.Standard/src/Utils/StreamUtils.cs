/*
 * Helpers that rewind a stream, read a sized chunk at a given offset, copy a stream into memory
 * and compare two streams byte by byte. ToMemoryStream rewinds the source before and after
 * copying, and ToByteArray builds on it. AreEqual reads from each stream's current position and
 * leaves both positions where reading stopped.
 */
using System;
using System.IO;

namespace Renraro.Utils
{
  public static class StreamUtils
  {
    /// <summary>
    /// Try to reset the position of a stream to the beginning
    /// </summary>
    /// <param name="stream">The stream to process</param>
    /// <returns><c>true</c> if stream position was successfully reset, otherwise <c>false</c></returns>
    public static bool ResetPosition(this Stream stream)
    {
      Lib.Exceptions.ArgumentValidation.ThrowIfNull(stream, nameof(stream));

      // Non-seekable streams are left untouched and reported as false instead of throwing.
      if (!stream.CanSeek) return false;

      long finalPos = stream.Seek(0, SeekOrigin.Begin);
      return finalPos == 0;
    }
    
    //Reads a chunk of bytes from the stream, starting at the given position
    public static byte[] GetBinaryDataChunk(Stream fromStream, long position, int chunkSize, bool adjustChunkSize = false)
    {
      if (fromStream == null)
        throw new Exception("Stream is not valid");

      if (position < 0)
        throw new Exception("Position must be >=0");

      if (chunkSize <= 0)
        throw new Exception("Chunk size must be >0");

      if (!adjustChunkSize && position > fromStream.Length - 1)
        throw new Exception($"Position '{position}' is out of bounds. Stream length: {fromStream.Length}.");

      // Without adjustment the whole chunk must fit: length 100, position 90, chunk 20 throws;
      // with adjustment the chunk shrinks to the 10 bytes left.
      long remainingStreamLength = fromStream.Length - position;
      if (!adjustChunkSize && remainingStreamLength < chunkSize)
        throw new Exception($"Chunk size '{chunkSize}' is too large. The bytes left to read: {remainingStreamLength}.");

      if (adjustChunkSize && remainingStreamLength < chunkSize)
        chunkSize = (int)remainingStreamLength; //Overflow not possible, because of the 'if' statement condition, same reasoning applies to the '(int)' cast

      byte[] resultByteArray;
      using (var memoryStream = new MemoryStream())
      {
        byte[] chunkByteArray = new byte[chunkSize];
        fromStream.Position = position;
        // Read may return fewer bytes than asked, so only bytesRead bytes are copied and the
        // result can be shorter than chunkSize.
        int bytesRead = fromStream.Read(chunkByteArray, 0, chunkSize);
        memoryStream.Write(chunkByteArray, 0, bytesRead);
        resultByteArray = memoryStream.ToArray();
      }
      return resultByteArray;
    }


    public static byte[] ToByteArray(this Stream stream)
    {
      Lib.Exceptions.ArgumentValidation.ThrowIfNull(stream, nameof(stream));

      return ToMemoryStream(stream).ToArray();
    }

    public static MemoryStream ToMemoryStream(this Stream stream)
    {
      Lib.Exceptions.ArgumentValidation.ThrowIfNull(stream, nameof(stream));

      ResetPosition(stream);

      // An input that is already a MemoryStream is returned itself, not copied, so the caller and
      // this method share one instance and its position.
      MemoryStream memoryStream = stream as MemoryStream;

      if (memoryStream == null)
      {
        memoryStream = new MemoryStream();
        stream.CopyTo(memoryStream);
      }

      // Both are rewound so the source can be read again and the result reads from the start.
      ResetPosition(stream);
      ResetPosition(memoryStream);

      return memoryStream;
    }

    public static bool AreEqual(Stream streamX, Stream streamY)
    {
      // The same reference, including both null, counts as equal.
      if (streamX == streamY)
      {
        return true;
      }

      if (streamX == null || streamY == null)
      {
        return false;
      }

      // If the streams are seekable (the length is always known), then compare their length to return false early.
      if (streamX.CanSeek && streamY.CanSeek && streamX.Length != streamY.Length)
      {
        return false;
      }

      byte[] bufferX = new byte[CompareBufferSize];
      byte[] bufferY = new byte[CompareBufferSize];
      int countX, countY;

      do
      {
        countX = ReadFullBlock(streamX, bufferX);
        countY = ReadFullBlock(streamY, bufferY);

        if (countX != countY)
        {
          return false;
        }

        // Counts already match here, so zero means both streams ended together after equal blocks.
        if (countX == 0)
        {
          return true;
        }
      } while (bufferX.AsSpan(0, countX).SequenceEqual(bufferY.AsSpan(0, countY)));

      return false;
    }

    private static int ReadFullBlock(Stream stream, byte[] buffer)
    {
      int totalRead = 0;

      // Read may stop short before the end, so reading repeats until the buffer is full or Read
      // returns 0, keeping both streams' blocks aligned.
      while (totalRead < buffer.Length)
      {
        int bytesRead = stream.Read(buffer, totalRead, buffer.Length - totalRead);

        if (bytesRead == 0)
        {
          break;
        }

        totalRead += bytesRead;
      }

      return totalRead;
    }

    private const int CompareBufferSize = 81920;  // 80KB

  }

}

/*
 * Abstracts an outgoing response for binary data. It holds headers such as content type, length,
 * attachment flag, file name and last-modified time, plus a ResponseType status. It has calls to
 * send headers, a message or data bytes, and to flush. It is disposable and takes a logger through
 * SetLogger.
 */
using System;

namespace Renraro.Assets.MediaService
{
    public interface IBinaryResponseHandler : IDisposable
    {
        string ContentType { get; set; }

        long ContentLength { get; set; }

        bool IsAttachment { get; set; }

        string FileName { get; set; }

        DateTimeOffset CacheLastModified { get; set; }

        ResponseType ResponseStatus { get; set; }


        void ClearWebResponse();

        string GetResponseStatusDescription();

        void SendHeaders();

        void SendMessage(string message);

        void SendData(byte[] binaryData);

        void FlushResponse();

         void SetLogger(IBinaryHandlerLogger logger);
    }

    /// <summary>
    /// OK is 0 and NotSet is 1; the later values follow from 2.
    /// </summary>
    public enum ResponseType
    {
        OK = 0,
        NotSet = 1,
        NoContent, 
        FileNotFound, 
        ImageNotFound, 
        UserError, 
        ServiceError
    }

}

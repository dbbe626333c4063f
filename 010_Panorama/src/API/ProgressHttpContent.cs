/*
 * Streams a source Stream into an HTTP request body in fixed-size chunks and reports percent
 * complete, with an index and total, to an optional callback. The constructor checks its inputs
 * and stores the stream, which this content then owns and disposes. Prepare rewinds the stream
 * when serialization runs again, and TryComputeLength reports the stream's own length.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Panorama.API
{
    public class ProgressHttpContent : HttpContent
    {
        readonly int bufferSize; readonly Stream content; readonly Action<double, int, int> progressHandler;
        bool disposed; bool prepared; long totalBytes;
        readonly int total, index;
		
		/// <summary>
		/// Uses a 4096-byte buffer by default.
		/// </summary>
		public ProgressHttpContent( int index, int total, Stream content, long length, Action<double, int, int> progressHandler = null ) : this( index, total, content, length, 4096, progressHandler ) {}

		public ProgressHttpContent(int index, int total, Stream content, long length, int bufferSize, Action<double, int, int> progressHandler = null)
        {
			if ( content == null )
                throw new ArgumentNullException(ResourceHost.ResourceLookup.D5kEwOrq2Q(9166));

            if (bufferSize <= 0)
                throw new ArgumentOutOfRangeException(ResourceHost.ResourceLookup.D5kEwOrq2Q(9184));

            this.index = index; this.total = total; this.content = content; this.bufferSize = bufferSize; this.progressHandler = progressHandler; totalBytes = length;
		}

        protected override void Dispose(bool disposing)
        {
			if ( disposing )
                content.Dispose();
			base.Dispose( disposing );
		}

        /// <summary>
        /// The whole loop runs on a pool thread and any exception faults the returned task, so a
        /// failed upload is reported to the caller.
        /// </summary>
        protected override Task SerializeToStreamAsync(Stream stream, TransportContext context)
        {
			Prepare();
            // The callback receives 0 before the first read and 100 once Read returns zero; the
            // source stream is disposed in finally whether copying ends or fails.
            return Task.Run(() => { try { var buffer = new byte[bufferSize]; long uploaded = 0; if( progressHandler != null ) progressHandler( 0, total, index ); var uploadStream = content; try { int read; while ( !disposed ) {
                    read = content.Read( buffer, 0, buffer.Length ); if ( read <= 0 ) { if( progressHandler != null ) progressHandler( 100, total, index ); break; }
                    uploaded += read; 
					// Percent uses the length given to the constructor, rounded, with a minimum of
					// 1: 4096 of 10000 bytes gives 40.96, reported as 41, and 30 of 10000 gives
					// 0.3, reported as 1.
					stream.Write( buffer, 0, read ); var progress = Math.Round( (double)uploaded / totalBytes * 100, 0 ); if ( progress < 1 ) progress = 1;
					if( progressHandler != null ) progressHandler( progress, total, index ); } } finally { if( uploadStream != null ) uploadStream.Dispose(); } } catch ( Exception ) { throw; } } );
		}

        void Prepare()
        {
            // On any call after the first, the stream must be seekable so it can be rewound to the
            // start.
            if ( prepared )
            {
                if ( !content.CanSeek )
                    throw new InvalidOperationException( ResourceHost.ResourceLookup.D5kEwOrq2Q(9208) );

                content.Position = 0;
            }
            prepared = true;
		}
		
		/// <summary>
		/// Reports content.Length rather than the length passed to the constructor.
		/// </summary>
		protected override bool TryComputeLength( out long length ) 
		{
			length = content.Length;
			return true;
		}
    }
}

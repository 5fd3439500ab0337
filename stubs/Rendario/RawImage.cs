// Stand-in for Rendario.Imaging (the maker's image library): a pixel buffer of 8 (byte), 16 (UInt16) or 32 (float) bits.
using System;
using System.Drawing;

namespace Rendario.Imaging
{
    public class RawImage : IDisposable
    {
        public enum Encoding
        {
            Luminance
        }

        public RawImage(Size size, Encoding encoding, int bits)
            : this(size, encoding, bits, CreateBuffer(size, bits))
        {
        }

        /// <summary>Wraps pixel data (byte[], ushort[] or float[], row by row) of the given size.</summary>
        public RawImage(Size size, Encoding encoding, int bits, Array pixels)
        {
            if (pixels.Length != size.Width * size.Height || pixels.GetType() != CreateBuffer(Size.Empty, bits).GetType())
            {
                throw new ArgumentException($"Pixels do not fit a {bits} bit image of {size}", nameof(pixels));
            }

            Size = size;
            PixelEncoding = encoding;
            Bits = bits;
            Pixels = pixels;
            Descriptor = new ImageDescriptor(size);
        }

        public Size Size { get; }
        public Encoding PixelEncoding { get; }
        public int Bits { get; }
        public Array Pixels { get; private set; }
        public ImageDescriptor Descriptor { get; }

        public ReadAccess<T> GetReadAccess<T>() => new ReadAccess<T>((T[])Pixels, Size.Width);

        public void Dispose() => Pixels = null;

        private static Array CreateBuffer(Size size, int bits)
        {
            var length = size.Width * size.Height;
            switch (bits)
            {
                case 8: return new byte[length];
                case 16: return new ushort[length];
                case 32: return new float[length];
                default: throw new ArgumentException($"Unsupported bit depth {bits}", nameof(bits));
            }
        }

        public class ImageDescriptor
        {
            public ImageDescriptor(Size size)
            {
                Size = size;
            }

            public Size Size { get; }
        }

        public class ReadAccess<T> : IDisposable
        {
            private readonly T[] _pixels;
            private readonly int _width;

            public ReadAccess(T[] pixels, int width)
            {
                _pixels = pixels;
                _width = width;
            }

            public T this[int row, int column] => _pixels[row * _width + column];

            public void Dispose()
            {
            }
        }

        /// <summary>An image whose subclass keeps its values itself (no pixel buffer).</summary>
        protected RawImage(Size size, int bits)
        {
            Size = size;
            Bits = bits;
            Descriptor = new ImageDescriptor(size);
        }
    }
}

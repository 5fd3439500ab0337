// Stand-in for Rendario.Imaging's RIPL (the maker's image processing library) on RawImage: separable Gaussian filter,
// mean, threshold, subtraction, casts, and Fourier transforms (handed on to MathNet.Numerics) with Gaussian
// low-pass filtering in the frequency domain.
using System;
using System.Drawing;
using System.Linq;
using System.Numerics;
using MathNet.Numerics.IntegralTransforms;

namespace Rendario.Imaging
{
    public class RIPL : IDisposable
    {
        public enum FFT_Mode
        {
            Forward
        }

        public FilterFunctions Filters { get; } = new FilterFunctions();
        public StatisticsFunctions Statistics { get; } = new StatisticsFunctions();
        public BasicFunctions Basic { get; } = new BasicFunctions();
        public ConversionFunctions Conversions { get; } = new ConversionFunctions();
        public TransformFunctions Transforms { get; } = new TransformFunctions();
        public FourierFunctions Fourier { get; } = new FourierFunctions();

        public void Dispose()
        {
        }

        /// <summary>The pixel values of an image of any bit depth, row by row.</summary>
        internal static double[] Read(RawImage image)
        {
            switch (image.Pixels)
            {
                case byte[] bytes: return bytes.Select(v => (double)v).ToArray();
                case ushort[] words: return words.Select(v => (double)v).ToArray();
                default: return ((float[])image.Pixels).Select(v => (double)v).ToArray();
            }
        }

        /// <summary>An image of the given bits from values, rounded and clamped for the integer depths.</summary>
        internal static RawImage Make(Size size, int bits, double[] values)
        {
            switch (bits)
            {
                case 8: return new RawImage(size, RawImage.Encoding.Luminance, 8, values.Select(v => (byte)Math.Round(Math.Max(0, Math.Min(255, v)))).ToArray());
                case 16: return new RawImage(size, RawImage.Encoding.Luminance, 16, values.Select(v => (ushort)Math.Round(Math.Max(0, Math.Min(65535, v)))).ToArray());
                default: return new RawImage(size, RawImage.Encoding.Luminance, bits, values.Select(v => (float)v).ToArray());
            }
        }

        public class FilterFunctions
        {
            /// <summary>Separable Gaussian of the given sigma (kernel of 3 sigma, edges repeated); keeps the bits.</summary>
            public RawImage Gauss(RawImage image, double sigma)
            {
                var radius = Math.Max(1, (int)Math.Ceiling(3 * sigma));
                var kernel = Enumerable.Range(-radius, (2 * radius) + 1).Select(i => Math.Exp(-i * i / (2 * sigma * sigma))).ToArray();
                var sum = kernel.Sum();
                kernel = kernel.Select(k => k / sum).ToArray();
                int width = image.Size.Width, height = image.Size.Height;
                var source = Read(image);
                var rows = new double[source.Length];
                var result = new double[source.Length];
                for (var y = 0; y < height; y++)
                for (var x = 0; x < width; x++)
                for (var i = -radius; i <= radius; i++)
                {
                    rows[(y * width) + x] += kernel[i + radius] * source[(y * width) + Math.Max(0, Math.Min(width - 1, x + i))];
                }

                for (var y = 0; y < height; y++)
                for (var x = 0; x < width; x++)
                for (var i = -radius; i <= radius; i++)
                {
                    result[(y * width) + x] += kernel[i + radius] * rows[(Math.Max(0, Math.Min(height - 1, y + i)) * width) + x];
                }

                return Make(image.Size, image.Bits, result);
            }
        }

        public class StatisticsFunctions
        {
            public double Mean(RawImage image) => Read(image).Average();
        }

        public class BasicFunctions
        {
            /// <summary>At or below low becomes lowValue, above high becomes highValue, the rest stays; keeps the bits.</summary>
            public RawImage Threshold(RawImage image, double low, double lowValue, double high, double highValue) =>
                Make(image.Size, image.Bits, Read(image).Select(v => v <= low ? lowValue : v > high ? highValue : v).ToArray());

            public RawImage Subtract(RawImage image, RawImage other)
            {
                var subtrahend = Read(other);
                return Make(image.Size, image.Bits, Read(image).Select((v, i) => v - subtrahend[i]).ToArray());
            }
        }

        public class ConversionFunctions
        {
            public RawImage Cast(RawImage image, int target_bits, RawImage.Encoding target_encoding) =>
                Make(image.Size, target_bits, Read(image));
        }

        public class TransformFunctions
        {
            public RawImage FFT(RawImage image, FFT_Mode mode)
            {
                var spectrum = Read(image).Select(v => new Complex(v, 0)).ToArray();
                Transform2D(spectrum, image.Size, MathNet.Numerics.IntegralTransforms.Fourier.Forward);
                return new Spectrum(image.Size, spectrum);
            }

            /// <summary>The real part of the inverse transform, as a 32-bit image.</summary>
            public RawImage IFFT(RawImage spectrum)
            {
                var values = (Complex[])((Spectrum)spectrum).Values.Clone();
                Transform2D(values, spectrum.Size, MathNet.Numerics.IntegralTransforms.Fourier.Inverse);
                return Make(spectrum.Size, 32, values.Select(v => v.Real).ToArray());
            }

            /// <summary>The 2D transform as 1D transforms of the rows, then of the columns.</summary>
            private static void Transform2D(Complex[] values, Size size, Action<Complex[], FourierOptions> transform)
            {
                for (var y = 0; y < size.Height; y++)
                {
                    var row = new Complex[size.Width];
                    Array.Copy(values, y * size.Width, row, 0, size.Width);
                    transform(row, FourierOptions.Default);
                    Array.Copy(row, 0, values, y * size.Width, size.Width);
                }

                for (var x = 0; x < size.Width; x++)
                {
                    var column = Enumerable.Range(0, size.Height).Select(y => values[(y * size.Width) + x]).ToArray();
                    transform(column, FourierOptions.Default);
                    for (var y = 0; y < size.Height; y++)
                    {
                        values[(y * size.Width) + x] = column[y];
                    }
                }
            }
        }

        public class FourierFunctions
        {
            /// <summary>Multiplies a spectrum by the transfer function of the Gaussian of that sigma (pixels): a Gaussian
            /// low-pass. Only order 0 (no derivative), all its callers use, is made; the orders are not read.</summary>
            public RawImage GaussDerivative(RawImage spectrum, double sigma, int orderX, int orderY)
            {
                int width = spectrum.Size.Width, height = spectrum.Size.Height;
                var values = ((Spectrum)spectrum).Values;
                var result = new Complex[values.Length];
                for (var y = 0; y < height; y++)
                for (var x = 0; x < width; x++)
                {
                    var fx = 2 * Math.PI * (x <= width / 2 ? x : x - width) / width;
                    var fy = 2 * Math.PI * (y <= height / 2 ? y : y - height) / height;
                    var gauss = Math.Exp(-sigma * sigma * ((fx * fx) + (fy * fy)) / 2);
                    result[(y * width) + x] = values[(y * width) + x] * gauss;
                }

                return new Spectrum(spectrum.Size, result);
            }
        }

        /// <summary>A Fourier spectrum (complex values, row by row) carried as a RawImage.</summary>
        private class Spectrum : RawImage
        {
            public Spectrum(Size size, Complex[] values)
                : base(size, 32)
            {
                Values = values;
            }

            public Complex[] Values { get; }
        }
    }
}

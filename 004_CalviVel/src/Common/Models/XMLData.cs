/*
 * Turns Description into a QR code at error-correction level Q and returns the PNG as base64 text;
 * the two public getters differ only in the target width, and a null Description is encoded as an
 * empty string.
 */
namespace CalviVel.Common.Models
{
    using System;
    using QRCoder;

    public class XMLData
    {
        public string Description { get; set; }

        /// <summary>The QR code about 640 pixels wide.</summary>
        public string GetEncodeCode()
        {
            return Encode(640);
        }

        /// <summary>The QR code about 660 pixels wide (the window's size).</summary>
        public string GetWindowEncodeCode()
        {
            return Encode(660);
        }

        private string Encode(int size)
        {
            using (var generator = new QRCodeGenerator())
            using (var data = generator.CreateQrCode(this.Description ?? "", QRCodeGenerator.ECCLevel.Q))
            {
                // Integer division, floored at one pixel per module: 640 over a 33-module matrix
                // gives 19 pixels, so the code spans 627 pixels.
                int pixelsPerModule = Math.Max(1, size / data.ModuleMatrix.Count);
                return Convert.ToBase64String(new PngByteQRCode(data).GetGraphic(pixelsPerModule));
            }
        }
    }
}

/*
 * Declares a contract for fetching product-specific strings, icons and images by key, plus
 * protection, order-number and dongle-prefix values.
 */
namespace Brimeto.IS.GlobalStringTables
{
    public interface IProductInfo 
    {
        string GetProductString(string key);

        System.Drawing.Icon GetProductIcon(string key);

        System.Drawing.Icon GetProductIcon(string key, int size);

        System.Drawing.Image GetProductImage(string key);

        int GetProtectionProduct();

        string GetProductOrderNumber();

        string GetDongleSerialPrefix();

        /// <summary>
        /// Returns a plain object, so callers must cast it to whatever type the implementation
        /// supplies.
        /// </summary>
        object GetProductProperties();
    }
}

// Stand-in for Unity IAP's product types (billing stand-in: nothing is ever bought).
namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public ProductDefinition(string id)
        {
            this.id = id;
        }

        public string id { get; }
    }

    public class Product
    {
        public Product(string id)
        {
            definition = new ProductDefinition(id);
        }

        public ProductDefinition definition { get; }
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined = 5
    }
}

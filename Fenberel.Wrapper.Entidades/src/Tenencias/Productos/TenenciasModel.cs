/*
 * Models raw holdings entries and regroups them for output. DatumTenencias is one entry with a
 * nested Package; DatumTenenciasPaquetizados takes two lists of them and turns the packaged list
 * into Paquete groups and the loose list into Producto items. ObtenerPaquetes builds one Paquete
 * per distinct package name and calls ObtenerProductos(packageName) to collect that package's
 * members from the same packaged list, while ObtenerProductos() maps the loose list. Both product
 * mappings copy the same fields and choose the product number by the same rule.
 */
namespace Fenberel.Wrapper.Entidades.Tenencias.Productos
{
    using Fenberel.Wrapper.Entidades.Enums;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// One holdings entry; the members typed dynamic are bound at runtime, so whatever value they
    /// hold passes through unchecked.
    /// </summary>
    public class DatumTenencias
    {
        /// <summary>
        /// Creates Package and its NvProductClass, so a new entry has a non-null package whose
        /// codes are all null.
        /// </summary>
        public DatumTenencias()
        {
            package = new Package();
        }

        public Package package { get; set; }
        public string subsystem_code { get; set; }
        public string product_code { get; set; }
        public string subproduct_code { get; set; }
        public string number { get; set; }
        public string number_debit_account { get; set; }
        public dynamic debit_account_subsystem { get; set; }
        public dynamic expired_debt { get; set; }
        public dynamic remaining { get; set; }
        public int? state { get; set; }
        public int? state_crm { get; set; }
        public string adherence_flag { get; set; }
        public string modifier_code { get; set; }
        public string owner_type { get; set; }
        public string product_name { get; set; }
        public dynamic account_titularity { get; set; }
        public string currency_code { get; set; }
        public string account_relation_code { get; set; }
        public string state_description { get; set; }
        public string tax_responsable { get; set; }
        public string sector_code { get; set; }
        public string account_remove_code { get; set; }
        public dynamic account_number_formated { get; set; }
        public string account_remove_description { get; set; }
        public string account_relation_description { get; set; }
    }

    public class DatumTenenciasPaquetizados
    {
        /// <summary>
        /// Both lists must be non-null by the time the methods below run, since foreach over a null
        /// list throws NullReferenceException.
        /// </summary>
        public DatumTenenciasPaquetizados(List<DatumTenencias> packagedProducts, List<DatumTenencias> products)
        {
            PackagedProducts = packagedProducts;
            Products = products;
        }

        public List<DatumTenencias> PackagedProducts { get; set; }
        public List<DatumTenencias> Products { get; set; }

        /// <summary>
        /// Each PackagedProducts entry yields a candidate Paquete, and only the first one with a
        /// given package name is kept. Entries named A, A and B give two Paquetes, A and B, each
        /// filled by rescanning the whole packaged list for its name.
        /// </summary>
        public List<Paquete> ObtenerPaquetes()
        {
            List<Paquete> paquetesres = new List<Paquete>();

            Paquete paquete = new Paquete();

            foreach (DatumTenencias datum in PackagedProducts)
            {
                paquete = new Paquete();

                // Each packaged entry must have a package with an nv_product_class, because these
                // are dereferenced without checks.
                paquete.PackageCode = datum.package.nv_product_class.productCode;
                paquete.SubproductCode = datum.package.nv_product_class.subproductCode;
                paquete.Modifier = datum.package.nv_product_class.modifierCode;
                paquete.PackageName = datum.package.product_name;
                paquete.PackageNumber = datum.package.product_account_number;
                paquete.Products = ObtenerProductos(datum.package.product_name);

                // Uniqueness is by PackageName alone, so two packages with the same name but
                // different codes or numbers collapse into the first.
                if (!paquetesres.Any(x => x.PackageName == datum.package.product_name))
                    paquetesres.Add(paquete);
            }

            return paquetesres;
        }

        /// <summary>
        /// Maps only the Products entries that are not tied to a complete package. An entry
        /// qualifies when it has no package, or when its nv_product_class lacks any of the
        /// modifier, product, sector or subproduct codes. A newly constructed DatumTenencias
        /// qualifies, since its package codes start as null.
        /// </summary>
        public List<Producto> ObtenerProductos()
        {
            List<Producto> productosres = new List<Producto>();

            Producto producto = new Producto();

            foreach (DatumTenencias datum in Products)
            {
                producto = new Producto();
                // An entry whose four class codes are all set is left out of this list.
                if (datum.package == null || (datum.package != null &&
                    (datum.package.nv_product_class.modifierCode == null ||
                    datum.package.nv_product_class.productCode == null ||
                    datum.package.nv_product_class.sectorCode == null ||
                    datum.package.nv_product_class.subproductCode == null)))
                {
                    producto.ProductCode = datum.product_code;
                    producto.ProductName = datum.product_name;
                    producto.ProductAccountTitularity = datum.account_titularity;
                    producto.ProductAccountRelationCode = datum.account_relation_code;
                    producto.ProductCurrencyCode = datum.currency_code;
                    producto.SubproductCode = datum.subproduct_code;
                    producto.ModifierCode = datum.modifier_code;
                    producto.ProductAccountRelationDescription = datum.account_relation_description;
                    producto.ProductAccountRemoverDescription = datum.account_remove_description;

                    // For product code TD the number comes from number_debit_account, otherwise
                    // from number. With number 123 and number_debit_account 456, a TD entry gets
                    // 456 and any other entry gets 123.
                    if (datum.product_code == "TD")
                    {
                        producto.ProductNumber = datum.number_debit_account;
                    }
                    else
                    {
                        producto.ProductNumber = datum.number;
                    }

                    if (!productosres.Contains(producto))
                        productosres.Add(producto);
                }
            }
            return productosres;
        }

        /// <summary>
        /// Collects the PackagedProducts entries whose package name equals packageName, using the
        /// same field mapping as the parameterless overload. String == is ordinal and
        /// case-sensitive, so a name that differs only in casing matches nothing.
        /// </summary>
        public List<Producto> ObtenerProductos(string packageName)
        {
            List<Producto> productosres = new List<Producto>();

            Producto producto = new Producto();

            foreach (DatumTenencias datum in PackagedProducts)
            {
                producto = new Producto();

                if (datum.package.product_name == packageName)
                {
                    producto.ProductCode = datum.product_code;
                    producto.ProductName = datum.product_name;
                    producto.ProductAccountTitularity = datum.account_titularity;
                    producto.ProductAccountRelationCode = datum.account_relation_code;
                    producto.ProductCurrencyCode = datum.currency_code;
                    producto.SubproductCode = datum.subproduct_code;
                    producto.ModifierCode = datum.modifier_code;
                    producto.ProductAccountRelationDescription = datum.account_relation_description;
                    producto.ProductAccountRemoverDescription = datum.account_remove_description;
                    if (datum.product_code == "TD")
                    {
                        producto.ProductNumber = datum.number_debit_account;
                    }
                    else
                    {
                        producto.ProductNumber = datum.number;
                    }

                    // The entry is skipped when an already collected product has a ProductNumber
                    // equal to this entry's number field.
                    if (!productosres.Any(x => x.ProductNumber == datum.number))
                        productosres.Add(producto);
                }
            }
            return productosres;
        }
    }

    /// <summary>
    /// A package group; Products starts as an empty list, so it can be filled or read without a
    /// null check.
    /// </summary>
    public class Paquete
    {
        public Paquete()
        {
            Products = new List<Producto>();
        }

        public string PackageCode { get; set; }
        public string SubproductCode { get; set; }
        public string Modifier { get; set; }
        public string PackageNumber { get; set; }
        public string PackageName { get; set; }
        public List<Producto> Products { get; set; }
    }

    /// <summary>
    /// Flat product view built by both ObtenerProductos overloads; ProductAccountTitularity stays
    /// dynamic to match its source field.
    /// </summary>
    public class Producto
    {
        public string ProductCode { get; set; }
        public string ProductNumber { get; set; }
        public string ProductName { get; set; }
        public dynamic ProductAccountTitularity { get; set; }
        public string ProductAccountRelationCode { get; set; }
        public string ProductCurrencyCode { get; set; }
        public string SubproductCode { get; set; }
        public string ModifierCode { get; set; }
        public string ProductAccountRelationDescription { get; set; }
        public string ProductAccountRemoverDescription { get; set; }
    }

    public class NvProductClass
    {
        public string subsystemCode { get; set; }
        public string productCode { get; set; }
        public string subproductCode { get; set; }
        public string modifierCode { get; set; }
        public string sectorCode { get; set; }
    }

    /// <summary>
    /// Nested package data on an entry; nv_product_class is created in the constructor, so its
    /// codes start null rather than the class itself.
    /// </summary>
    public class Package
    {
        public Package()
        {
            nv_product_class = new NvProductClass();
        }

        public NvProductClass nv_product_class { get; set; }
        public string product_account_number { get; set; }
        public string product_name { get; set; }
    }
}

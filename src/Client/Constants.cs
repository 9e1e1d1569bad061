/*
 * Maps each product type's code to the codes of its attributes and, where listed, to the fixed
 * values an attribute may take, using nested static classes that hold const strings. Each type
 * class holds its own Code. Attributes of the type itself sit under Attributes, and attributes set
 * per variant sit under Variants.Attributes. Because these are const, each value is copied into
 * calling code when that code is compiled, so a changed string reaches callers only after they are
 * rebuilt.
 */
namespace Melreza.WebStore.Client
{
    /// <summary>
    /// Contains all product types, attributes and variants attributes codes and values
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Each class name comes from its type's code string, with characters not allowed in an
        /// identifier turned into underscores. The Code constant, not the class name, holds the
        /// exact text.
        /// </summary>
        public static class ProductTypes
        {
            /// <summary>
            /// The code "Downloadable products" becomes the name Downloadable_products, with the
            /// space turned into one underscore.
            /// </summary>
            public static class Downloadable_products
            {
                public const string Code = "Downloadable products";
                public static class Attributes
                {
                    public static class Image
                    {
                        public const string Code = "Image";
                    }
                }
            }
            public static class Food
            {
                public const string Code = "Food";
                public static class Attributes
                {
                    public static class Image
                    {
                        public const string Code = "Image";
                    }
                }
            }
            public static class Fragrance
            {
                public const string Code = "Fragrance";
                public static class Attributes
                {
                    public static class Unit
                    {
                        public const string Code = "Unit";
                        /// <summary>
                        /// Values lists the only attribute values declared here. An attribute with
                        /// no Values class, such as Contenance or ReleaseDate, has no fixed set
                        /// declared in this class.
                        /// </summary>
                        public static class Values
                        {
                            public const string ml = "ml";
                            public const string oz = "oz";
                        }
                    }
                }
                /// <summary>
                /// Variants.Attributes holds attributes set on each variant rather than on the type
                /// itself. Fragrance uses both levels, with Unit on the type and Contenance and
                /// Image on each variant.
                /// </summary>
                public static class Variants
                {
                    public static class Attributes
                    {
                        public static class Contenance
                        {
                            public const string Code = "Contenance";
                        }
                        /// <summary>
                        /// The string "Image" repeats under several types and under both attribute
                        /// levels. Only the class path, not the value, shows which type and level
                        /// an attribute belongs to.
                        /// </summary>
                        public static class Image
                        {
                            public const string Code = "Image";
                        }
                    }
                }
            }
            public static class IT_softwares
            {
                public const string Code = "IT softwares";
                public static class Attributes
                {
                    public static class Image
                    {
                        public const string Code = "Image";
                    }
                    public static class OperatingSystem
                    {
                        public const string Code = "OperatingSystem";
                        public static class Values
                        {
                            public const string Linux = "Linux";
                            /// <summary>
                            /// The value keeps its space ("Mac OS"), while the identifier uses an
                            /// underscore in its place.
                            /// </summary>
                            public const string Mac_OS = "Mac OS";
                            public const string Windows = "Windows";
                        }
                    }
                    public static class ReleaseDate
                    {
                        public const string Code = "ReleaseDate";
                    }
                }
            }
            public static class Physical_Products
            {
                public const string Code = "Physical Products";
                public static class Attributes
                {
                    public static class Image
                    {
                        public const string Code = "Image";
                    }
                }
            }
            /// <summary>
            /// Shirts declares no type-level Attributes, only variant attributes.
            /// </summary>
            public static class Shirts
            {
                public const string Code = "Shirts";
                public static class Variants
                {
                    public static class Attributes
                    {
                        public static class Color
                        {
                            public const string Code = "Color";
                            public static class Values
                            {
                                public const string Blue = "Blue";
                                public const string Pink = "Pink";
                                public const string Purple = "Purple";
                                public const string White = "White";
                                /// <summary>
                                /// For "White - Blue Stripes", the space, hyphen and space each
                                /// become an underscore, giving three in a row in the name.
                                /// </summary>
                                public const string White___Blue_Stripes = "White - Blue Stripes";
                            }
                        }
                        public static class Image
                        {
                            public const string Code = "Image";
                        }
                        public static class Neck
                        {
                            public const string Code = "Neck";
                            public static class Values
                            {
                                /// <summary>
                                /// A value that starts with a digit gets a leading underscore,
                                /// since an identifier can't begin with one. In "15.5" the dot also
                                /// becomes an underscore, giving _15_5.
                                /// </summary>
                                public const string _15 = "15";
                                public const string _15_5 = "15.5";
                                public const string _16 = "16";
                                public const string _16_5 = "16.5";
                                public const string _17 = "17";
                            }
                        }
                        public static class Sleeves
                        {
                            public const string Code = "Sleeves";
                            public static class Values
                            {
                                /// <summary>
                                /// "33-34" becomes _33_34 by the same rules, with the hyphen turned
                                /// into an underscore. All these values are plain strings, not
                                /// numbers.
                                /// </summary>
                                public const string _33_34 = "33-34";
                                public const string _34_35 = "34-35";
                                public const string _36_37 = "36-37";
                            }
                        }
                    }
                }
            }
            public static class Shoes
            {
                public const string Code = "Shoes";
                public static class Variants
                {
                    public static class Attributes
                    {
                        public static class Image
                        {
                            public const string Code = "Image";
                        }
                        /// <summary>
                        /// ShoesSize has a Code but no Values class, unlike ShoesWidth below it.
                        /// </summary>
                        public static class ShoesSize
                        {
                            public const string Code = "ShoesSize";
                        }
                        public static class ShoesWidth
                        {
                            public const string Code = "ShoesWidth";
                            public static class Values
                            {
                                public const string M = "M";
                                public const string N = "N";
                                public const string R = "R";
                                public const string W = "W";
                            }
                        }
                    }
                }
            }
            /// <summary>
            /// For "WeekEnd + 1 product", the space, plus and space become three underscores. This
            /// type has only a Code and declares no attributes.
            /// </summary>
            public static class WeekEnd___1_product
            {
                public const string Code = "WeekEnd + 1 product";
            }
            /// <summary>
            /// This class name starts in lowercase because it keeps the case of its code "watch +
            /// sunglasses". The spaces and plus become three underscores.
            /// </summary>
            public static class watch___sunglasses
            {
                public const string Code = "watch + sunglasses";
                public static class Attributes
                {
                    public static class Image
                    {
                        public const string Code = "Image";
                    }
                }
            }
        }
    }
}

/*
 * Groups shared constants: numeric precision and scale for credit values, platform key strings,
 * and the Postgres schema name.
 */
namespace dalrimex.Agency.Core.Configuration
{
    public static class Constants
    {
        public static class Credit
        {
            /// <summary>
            /// Precision 18 with scale 2 allows up to 16 digits before the decimal point and 2
            /// after it.
            /// </summary>
            public const int
                Precision = 18,
                Scale = 2;
        }

        public static class Platform
        {
            public const string
                myDALRIMEX = "MYKEY4",
                K4Register = "K4REGISTER",
                Media = "MEDIA",
                K4Access = "K4ACCESS",
                CME = "CME",
                Lead = "LEAD";
        }

        public static class Postgres
        {
            public const string Schema = "agency";
        }
    }
}

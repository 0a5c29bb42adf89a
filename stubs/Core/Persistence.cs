// Stand-in for the maker's dalrimex.Core library (namespace dalrimex.Core.Extensions.Persistence),
// which no registry serves: only the members this project's code uses.
using dalrimex.Core.Interfaces.Entity;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.Text;

namespace dalrimex.Core.Extensions.Persistence;

public static class PersistenceExtensions
{
    /// <summary>
    /// Lower cases the words of a name and joins them with underscores; other characters stay, so
    /// "agency.TransactionType" becomes "agency.transaction_type".
    /// </summary>
    public static string ToSnakeCase(this string value)
    {
        var builder = new StringBuilder(value.Length + 8);
        for (var i = 0; i < value.Length; i++)
        {
            var c = value[i];
            if (char.IsUpper(c) && i > 0 && char.IsLetterOrDigit(value[i - 1])
                && (!char.IsUpper(value[i - 1]) || (i + 1 < value.Length && char.IsLower(value[i + 1]))))
                builder.Append('_');
            builder.Append(char.ToLowerInvariant(c));
        }
        return builder.ToString();
    }

    /// <summary>Maps the four audit properties as required columns named after them.</summary>
    public static void AddAuditableProperties<T>(this EntityTypeBuilder<T> builder) where T : class, IAuditable
    {
        builder.Property(t => t.CreatedBy).HasColumnName(nameof(IAuditable.CreatedBy)).IsRequired();
        builder.Property(t => t.CreatedAt).HasColumnName(nameof(IAuditable.CreatedAt)).IsRequired();
        builder.Property(t => t.LastModifiedBy).HasColumnName(nameof(IAuditable.LastModifiedBy)).IsRequired();
        builder.Property(t => t.LastModifiedAt).HasColumnName(nameof(IAuditable.LastModifiedAt)).IsRequired();
    }
}

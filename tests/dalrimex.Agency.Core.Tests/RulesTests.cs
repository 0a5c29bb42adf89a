/*
 * Checks the client and operation key regexes, the operation key cleaning replacement, and the two
 * module lookup tables in `ModuleHelpers`.
 */
using dalrimex.Agency.Core.Domain.Modules;
using dalrimex.Agency.Core.Persistence;

namespace dalrimex.Agency.Core.Tests;

/// <summary>The key rules and the module map.</summary>
public class RulesTests
{
    [Fact]
    public void Keys_are_checked_and_cleaned()
    {
        Assert.Matches(ClientConfiguration.KeyRegex(), "AB_1");
        Assert.DoesNotMatch(ClientConfiguration.KeyRegex(), "ab1");
        // "AB" is upper case yet rejected, so the rule is more than letter case.
        Assert.DoesNotMatch(ClientConfiguration.KeyRegex(), "AB");

        // The space and the "!" each become "-", turning "Gala 2024!" into "Gala-2024-", which
        // then passes the key rule.
        var key = OperationConfiguration.KeyReplaceRegex().Replace("Gala 2024!", "-");
        Assert.Equal("Gala-2024-", key);
        Assert.Matches(OperationConfiguration.KeyRegex(), key);
        Assert.Matches(OperationConfiguration.KeyRegex(), "");
        Assert.DoesNotMatch(OperationConfiguration.KeyRegex(), " ");
    }

    [Fact]
    public void Technical_modules_map_to_business_modules_and_back()
    {
        // `Order` makes the check independent of the order the map stores its modules in.
        Assert.Equal([ModuleType.Registration, ModuleType.Programme], ModuleHelpers.ModulesHierarchy[TechnicalModuleType.Document].Order());
        Assert.Equal([ModuleType.PaymentInvoicing], ModuleHelpers.ModulesHierarchy[TechnicalModuleType.Invoicing]);
        Assert.Equal(TechnicalModuleType.Invoicing, ModuleHelpers.TechnicalModuleByModule[ModuleType.PaymentInvoicing]);
        // Badges has no technical module.
        Assert.False(ModuleHelpers.TechnicalModuleByModule.ContainsKey(ModuleType.Badges));
    }
}

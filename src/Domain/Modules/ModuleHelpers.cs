/*
 * Two read-only lookup tables, built once when the class is first used, that relate technical
 * modules to the module types they serve in both directions.
 */
using System.Collections.Frozen;

namespace dalrimex.Agency.Core.Domain.Modules;

public static class ModuleHelpers
{
    /// <summary>
    /// Each technical module lists the module types it serves: Storage serves both Registration and
    /// Programme, while Invoicing serves only PaymentInvoicing. A repeated key in this initializer
    /// would throw during type initialization.
    /// </summary>
    public static readonly FrozenDictionary<TechnicalModuleType, FrozenSet<ModuleType>> ModulesHierarchy = new Dictionary<TechnicalModuleType, FrozenSet<ModuleType>>
    {
        { TechnicalModuleType.CustomField , new[] { ModuleType.Registration, ModuleType.Programme }.ToFrozenSet() },
        { TechnicalModuleType.Document , new[] { ModuleType.Registration, ModuleType.Programme }.ToFrozenSet() },
        { TechnicalModuleType.Programme , new[] { ModuleType.Programme }.ToFrozenSet() },
        { TechnicalModuleType.Registration , new[] { ModuleType.Registration }.ToFrozenSet() },
        { TechnicalModuleType.Role , new[] { ModuleType.Registration }.ToFrozenSet() },
        { TechnicalModuleType.Storage , new[] { ModuleType.Registration, ModuleType.Programme }.ToFrozenSet() },
        { TechnicalModuleType.Invoicing , new[] { ModuleType.PaymentInvoicing }.ToFrozenSet() },
        { TechnicalModuleType.SpeakerManagement , new[] { ModuleType.SpeakerManagement }.ToFrozenSet() }
    }.ToFrozenDictionary();

    /// <summary>
    /// Only four module types have an entry here, each pointing to its matching technical module;
    /// indexing with an unlisted key throws KeyNotFoundException.
    /// </summary>
    public static readonly FrozenDictionary<ModuleType, TechnicalModuleType> TechnicalModuleByModule = new Dictionary<ModuleType, TechnicalModuleType>
    {
        { ModuleType.Programme, TechnicalModuleType.Programme },
        { ModuleType.Registration, TechnicalModuleType.Registration },
        { ModuleType.PaymentInvoicing, TechnicalModuleType.Invoicing },
        { ModuleType.SpeakerManagement, TechnicalModuleType.SpeakerManagement }
    }.ToFrozenDictionary();
}

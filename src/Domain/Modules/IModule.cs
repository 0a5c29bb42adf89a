/*
 * Describes a module belonging to a product, with a type, key, display name, ordering and icon,
 * alongside enums for functional module types, module modes and technical module kinds.
 */
namespace dalrimex.Agency.Core.Domain.Modules
{
    public interface IModule
    {
        Guid Id { get; set; }
        Guid ProductId { get; set; }
        ModuleType Type { get; set; }
        string Key { get; set; }
        string Name { get; set; }
        int Order { get; set; }
        string Icon { get; set; }
    }

    public enum ModuleType
    {
        /// <summary>
        /// Only this first member is given an explicit value; the rest count up from it, so
        /// inserting or reordering members shifts every later numeric value.
        /// </summary>
        Registration = 0,
        PaymentInvoicing,
        Accommodation,
        Sponsorship,
        Badges,
        VirtualPlatform,
        Networking,
        Abstracts,
        Programme,
        CME,
        MobileApp,
        TrackingControl,
        SpeakerManagement,
        EPosters,
        Interactivity,
        Lead,
        Membership,
        DigitalLibrary,
        LiveStreaming
    }

    public enum ModuleMode
    {
        Limited = 0,
        Standard,
    }

    public enum TechnicalModuleType
    {
        Agency = 0,
        CustomField,
        Document,
        Programme,
        Registration,
        Role,
        Storage,
        Invoicing,
        SpeakerManagement
    }
}

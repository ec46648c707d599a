/*
 * Declares attributes that attach configuration metadata to classes and properties, plus the enums
 * their constructors take. Each attribute copies its constructor arguments into get-only
 * properties, so the values are fixed where the attribute is applied and are read back by
 * reflecting over the decorated member.
 */
using System;

namespace Renraro.Config
{
    /// <summary>
    /// ListDetails is the only member, so it is also the default value 0.
    /// </summary>
    public enum ConfigureType
    {
        ListDetails
    }

    /// <summary>
    /// String is 0, so an unset value of this type reads as String.
    /// </summary>
    public enum RenraroPropertyType
    {
        String,
        Int,
        Class
    }

    public enum Design_RenraroControls
    {
        RenraroTextBox
    }

    public enum Design_Behavior
    {
        NoLabel
    }

    public enum Common_RenraroControls
    {
        PublishTemplate
    }

    /// <summary>
    /// Describes a configurable class: its name, a description and how it is configured.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class RenraroClassAttribute : Attribute
    {
        public string Name { get; }
        public string Description { get; }
        public ConfigureType ConfigureType { get; }

        /// <summary>
        /// No argument is checked, so a null name or description is stored as null.
        /// </summary>
        public RenraroClassAttribute(string name, string description, ConfigureType configureType)
        {
            Name = name;
            Description = description;
            ConfigureType = configureType;
        }
    }

    /// <summary>
    /// Describes a configurable property and the control that edits it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class RenraroPropertyAttribute : Attribute
    {
        public string Name { get; }
        public string Description { get; }
        public RenraroPropertyType PropertyType { get; }
        public bool ReadOnly { get; }
        public bool Visible { get; }
        public Design_RenraroControls Control { get; }
        public Design_Behavior Behavior { get; }
        public Common_RenraroControls CommonControl { get; }

        /// <summary>
        /// All eight values are required positional arguments with no defaults, and the properties
        /// have no setters, so every use of the attribute must list each one.
        /// </summary>
        public RenraroPropertyAttribute(string name, string description, RenraroPropertyType propertyType, bool readOnly, bool visible,
            Design_RenraroControls control, Design_Behavior behavior, Common_RenraroControls commonControl)
        {
            Name = name;
            Description = description;
            PropertyType = propertyType;
            ReadOnly = readOnly;
            Visible = visible;
            Control = control;
            Behavior = behavior;
            CommonControl = commonControl;
        }
    }

    /// <summary>
    /// Marks a property as part of the core (key) data of its class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class CorePropertyAttribute : Attribute
    {
    }
}

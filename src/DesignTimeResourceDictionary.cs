/*
 * Lets a resource dictionary name a source that is loaded only inside a designer, leaving it empty
 * at run time. The hidden Source property returns null and throws when set, so callers must use
 * DesignTimeSource.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace VstoInstaller
{
    public class DesignTimeResourceDictionary : ResourceDictionary
    {
        private string designTimeSource;
        public string DesignTimeSource
        {
            get
            {
                return designTimeSource;
            }

            set
            {
                designTimeSource = value;

                // Design mode is read from the property's default metadata, so no element instance
                // is needed.
                if ((bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
                {
                    base.Source = new Uri(designTimeSource);
                }
            }
        }

        public new Uri Source
        {
            get
            {
                return null;
            }
            set
            {
                throw new Exception("Use DesignTimeSource instead Source!");
            }
        }
    }
}

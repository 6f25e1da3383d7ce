/*
 * Attribute that only carries an optional declaredName string given where it is applied.
 */
using System;

namespace TellaDor.Services
{
    public class ExposedInDesignMode : Attribute
    {        
        public ExposedInDesignMode()
        {            
        }

        public ExposedInDesignMode(string declaredName)            
        {            
            this.declaredName = declaredName;            
        }

        public string declaredName {get;set;}        
    }

}

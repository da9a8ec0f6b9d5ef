/*
 * Marker attribute for classes and structs, carrying no data. `ResponseValidity` is tagged with
 * it.
 */
using System;

namespace belvaRix.Contracts.Attributes
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class ProtobufCompatibleAttribute : Attribute
    {
        public ProtobufCompatibleAttribute()
        {
        }
    }
}

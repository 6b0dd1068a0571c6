/*
 * Editor attribute that stores one System.Type from its constructor and returns it through the
 * Type property.
 */
using UnityEngine;

public class TypeConstraintAttribute : PropertyAttribute {
    System.Type type;

    public TypeConstraintAttribute(System.Type type) {
        this.type = type;
    }

    public System.Type Type {
        get {
            return type;
        }
    }
}

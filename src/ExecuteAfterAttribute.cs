/*
 * Repeatable, inherited class attribute that records a target type and an order increase, which
 * defaults to 10.
 */
using System;
using UnityEngine;
[AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = true)]
public class ExecuteAfterAttribute : Attribute
{
    public Type targetType;
    public int orderIncrease;

    public ExecuteAfterAttribute(Type targetType)
    {
        this.targetType = targetType;
        this.orderIncrease = 10;
    }
}

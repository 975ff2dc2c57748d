/*
 * Repeatable, inherited class attribute that stores a single integer order value.
 */
using System;
using UnityEngine;
[AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = true)]
public class ExecutionOrderAttribute : Attribute
{
    public int order;

    public ExecutionOrderAttribute(int order)
    {
        this.order = order;
    }
}

/*
 * Response metadata made of a method, an operation and a message id as strings, plus untyped
 * paging data.
 */
using System;

namespace Fenberel.Wrapper.Entidades
{
    public class Meta
    {
        public string method { get; set; }
        public string operation { get; set; }
        public Object paging { get; set; }
        public string messageId { get; set; }
    }
}

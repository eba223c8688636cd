using System;
using System.Collections.Generic;
using System.Runtime;


namespace DorvaRex
{
    /// <summary>
    /// One entry per data item: Address locates it in the buffer, Type names its data type, Values
    /// caches what was read, and Status feeds the error monitoring service.
    /// </summary>
    public class DriverItem
    {
        /// <summary>
        /// адресс в буфере
        /// </summary>
        private string address;
        /// <summary>
        /// тип
        /// </summary>
        private string type;
        /// <summary>
        /// быстрый доступ к буферу
        /// </summary>
        private List<object> values;
        /// <summary>
        /// для сервиса контроля ошибок, если хоть одно из значений при чтении группы тегов вернула дефолтное значение - поднимаем ошибку
        /// </summary>
        private int status;
        /// <summary>
        /// адресс в буфере
        /// </summary>
        public string Address
        {
            get
            {
                return this.address;
            }
            set
            {
                this.address = value;
            }
        }
        /// <summary>
        /// тип
        /// </summary>
        public string Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
            }
        }
        /// <summary>
        /// быстрый доступ к буферу
        /// </summary>
        public List<object> Values
        {
            get
            {
                return values;
            }
            // The setter stores the given list itself, not a copy, so later changes by the caller
            // show through this item.
            set
            {
                values = value;
            }
        }

        /// <summary>
        /// для сервиса контроля ошибок, если хоть одно из значений при чтении группы тегов вернула дефолтное значение - поднимаем ошибку
        /// </summary>
        public int Status
        {
            get
            {
                return status;
            }
            // Any int is accepted here; this class gives no meaning to particular values.
            set
            {
                status = value;
            }
        }

        /// <summary>
        /// Every field starts null or zero, including Values, so callers must assign a list before
        /// using it.
        /// </summary>
        public DriverItem()
        {
        }
    }

}

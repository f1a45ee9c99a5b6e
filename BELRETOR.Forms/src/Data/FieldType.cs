namespace BELRETOR.Forms.Data
{
    /// <summary>
    /// Тип поля шаблона. Имена разных поколений одного типа имеют одно значение.
    /// </summary>
    public enum FieldType
    {
        Text = 0,
        Date = 1,
        date = Date,
        Flag = 2,
        Boolean = Flag,
        boolean = Flag,
        List = 3,
        Choice = List,
        descriptedEnum = List,
        Number = 4,
        Integer = Number,
        integer = Number,
        Money = 5,
        Decimal = Money,
        numeric = Money,
        Calculated = 6,
        Formula = Calculated,
        Null = 7,
        custom = 8
    }
}

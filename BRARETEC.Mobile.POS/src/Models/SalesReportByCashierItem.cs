/*
 * Builds one cashier's line in a sales report as a tree node whose children are that cashier's
 * detailed entries. The constructor copies the user id, cashier name and total from the report
 * record, then turns each element into a child item; through the base node, each added child
 * raises a collection change. Equality and hashing rest only on the user id, so two items for the
 * same cashier match in collections and lookups even when their totals or children differ.
 */
using BRARETEC.Mobile.POS.Infrastructure;
using BRARETEC.SharedCashier.PortableTypes.Range;
using System;

namespace BRARETEC.Mobile.POS.Models
{
    public class SalesReportByCashierItem : ObservableNodeItem<DetailedSalesReportByCashierItem>
    {
        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public SalesReportByCashierItem()
        {
        } 

        /// <summary>
        /// Constructor to create through of <see cref="SalesReportByCashierInfo{T}"/>
        /// </summary>
        /// <param name="salesReportByCashierInfo"></param>
        public SalesReportByCashierItem(SalesReportByCashierInfo<DetailedSalesReportByCashierInfo> salesReportByCashierInfo)
        {
            // A null record leaves an item with an empty Guid as user id, no cashier name, a zero
            // total and no children.
            if (salesReportByCashierInfo != null)
            {
                this.UserId = salesReportByCashierInfo.UserId;
                this.Cashier = salesReportByCashierInfo.Cashier;
                this.Total = salesReportByCashierInfo.Total;

                // A record with no element list still keeps its id, name and total; it only gets
                // no children.
                if(salesReportByCashierInfo.Elements != null)
                {
                    foreach (DetailedSalesReportByCashierInfo element in salesReportByCashierInfo.Elements)
                    {
                        DetailedSalesReportByCashierItem child = new DetailedSalesReportByCashierItem()
                        {
                            Area = element.Area,
                            Place = element.Place,
                            Code = element.Code,
                            Date = element.Date,
                            Ammount = element.Ammount,
                            AccountType = element.AccountType,
                            Ordinal = element.Ordinal
                        };

                        // The total is copied as given and is not recomputed from the children's
                        // amounts.
                        this.Children.Add(child);
                    }
                }
            }
        }

        #endregion

        #region Properties

        public override int ItemType
        {
            // The same item type value that VenueAreaItem returns.
            get { return 1; }
        }

        public Guid UserId { get; set; }
        public string Cashier { get; set; }
        public decimal Total { get; set; }
        #endregion

        #region Object overrides

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            SalesReportByCashierItem other = obj as SalesReportByCashierItem;

            if (other == null)
                return false;

            // Guids compare by value, so items made with the default constructor all carry
            // Guid.Empty and are equal to each other.
            return UserId == other.UserId;
        }

        public override int GetHashCode()
        {
            return UserId.GetHashCode();
        }

        #endregion

    }
}

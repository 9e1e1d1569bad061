/*
 * Checks that texts shown to users resolve through resource classes. An order status is read
 * through OrderExtensions.GetStatus, a view model's validation messages come through
 * DataAnnotations, and every resource named by a Display or validation attribute in the web
 * assembly is resolved.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using Melreza.WebStore.Services.Contract.Data.Store;
using Melreza.WebStore.Yosemite.Web.Runtime.Extensions;
using Xunit;
using SetupNewAccountViewModel = Melreza.WebStore.Yosemite.Web.Areas.Setup.Models.NewAccountViewModel;

namespace Melreza.WebStore.Tests
{
    public class ResourcesTests
    {
        [Fact]
        public void OrderStatusTextIsFoundThroughOrderExtensions()
        {
            // PartiallyShipped yields the two-word text, not the enum name.
            Assert.Equal("Partially shipped", new Order { Status = OrderStatus.PartiallyShipped }.GetStatus());
        }

        [Fact]
        public void ValidationMessagesOfAViewModelComeFromItsResourceClass()
        {
            var model = new SetupNewAccountViewModel { FirstName = "Ann", LastName = "Lee", Email = "ann", Password = "abc" };
            var results = new List<ValidationResult>();

            // Passing true as the fourth argument validates every attribute, not only Required, so
            // the length and e-mail checks run. The messages are sorted so that the order of
            // results does not matter.
            Assert.False(Validator.TryValidateObject(model, new ValidationContext(model), results, true));
            Assert.Equal(new[] { "Password must be between 5 and 100 characters long.", "Please check your e-mail address." },
                results.Select(r => r.ErrorMessage).OrderBy(m => m));
        }

        /// <summary>
        /// Attribute resource names are not checked by the compiler: each must resolve, and each message must take the
        /// arguments its attribute formats it with.
        /// </summary>
        [Fact]
        public void EveryResourceNamedByAnAttributeExistsAndFormats()
        {
            // This takes every public property of every type in the assembly that holds
            // OrderExtensions.
            var properties = typeof(OrderExtensions).Assembly.GetTypes().SelectMany(t => t.GetProperties()).ToList();
            foreach (var display in properties.SelectMany(p => p.GetCustomAttributes<DisplayAttribute>()).Where(d => d.ResourceType != null))
            {
                Assert.False(string.IsNullOrEmpty(display.GetName()));
            }
            foreach (var validation in properties.SelectMany(p => p.GetCustomAttributes<ValidationAttribute>()).Where(v => v.ErrorMessageResourceType != null))
            {
                // A message that still holds a brace after formatting has a placeholder that its
                // attribute gives no argument for.
                Assert.DoesNotContain("{", validation.FormatErrorMessage("Field"));
            }
        }
    }
}

<?xml version="1.0" encoding="utf-8"?>
<!-- Cuts a declaration down to one institution of a domain (for the QST report: one canton's
     TaxAtSource institution). The result is a whole declaration again: every other institution of
     the domain is dropped, and so is every person without a salary of the domain for this
     institution (<domain>Salary with institutionIDRef = $institutionIDRef), and the person's
     salaries of the domain for other institutions. Everything else is copied unchanged.
     denominationFilterEnabled is accepted; "0" filters nothing more. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" encoding="utf-8"/>

  <xsl:param name="institutionIDRef"/>
  <xsl:param name="insuranceID"/>
  <xsl:param name="domain" select="'TaxAtSource'"/>
  <xsl:param name="denominationFilterEnabled" select="'0'"/>
  <xsl:variable name="salary" select="concat($domain, 'Salary')"/>

  <xsl:template match="*">
    <xsl:choose>
      <xsl:when test="local-name() = $domain and local-name(..) = 'Institutions' and @institutionID != $institutionIDRef"/>
      <xsl:when test="local-name() = 'Person' and local-name(..) = 'Staff' and not(.//*[local-name() = $salary][@institutionIDRef = $institutionIDRef])"/>
      <xsl:when test="local-name() = $salary and @institutionIDRef != $institutionIDRef"/>
      <xsl:otherwise>
        <xsl:copy><xsl:apply-templates select="@* | node()"/></xsl:copy>
      </xsl:otherwise>
    </xsl:choose>
  </xsl:template>

  <xsl:template match="@* | text() | comment() | processing-instruction()">
    <xsl:copy/>
  </xsl:template>
</xsl:stylesheet>

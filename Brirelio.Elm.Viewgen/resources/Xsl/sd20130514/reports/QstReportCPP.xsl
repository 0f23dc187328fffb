<?xml version="1.0" encoding="utf-8"?>
<!-- QST report of one canton: the declaration has been cut down to that canton's TaxAtSource
     institution (qst/FilterQstInstID.xsl); one row per tax at source salary, with totals. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:fo="http://www.w3.org/1999/XSL/Format"
                xmlns:sd="http://www.brirelio.ch/schema/sd/20130514/SalaryDeclaration" exclude-result-prefixes="sd">
  <xsl:include href="page-attributes.xsl"/>
  <xsl:include href="text-attributes.xsl"/>
  <xsl:include href="Common.xsl"/>

  <xsl:variable name="messages" select="document('QstReport-messages.xml')/*"/>

  <xsl:template name="content">
    <xsl:call-template name="header"/>
    <xsl:for-each select="//sd:Institutions/sd:TaxAtSource">
      <fo:block xsl:use-attribute-sets="heading">
        <xsl:call-template name="msg"><xsl:with-param name="key" select="'canton'"/></xsl:call-template>
        <xsl:value-of select="concat(' ', sd:CantonID, ' - ')"/>
        <xsl:call-template name="msg"><xsl:with-param name="key" select="'customer'"/></xsl:call-template>
        <xsl:value-of select="concat(' ', sd:CustomerIdentity)"/>
      </fo:block>
    </xsl:for-each>
    <fo:block>
      <xsl:call-template name="msg"><xsl:with-param name="key" select="'year'"/></xsl:call-template>
      <xsl:value-of select="concat(': ', //sd:AccountingPeriod)"/>
    </fo:block>
    <fo:table xsl:use-attribute-sets="table" space-before="5mm">
      <fo:table-column column-width="24%"/>
      <fo:table-column column-width="18%"/>
      <fo:table-column column-width="11%"/>
      <fo:table-column column-width="9%"/>
      <fo:table-column column-width="19%"/>
      <fo:table-column column-width="19%"/>
      <fo:table-header>
        <fo:table-row>
          <xsl:call-template name="head-cell"><xsl:with-param name="key" select="'name'"/></xsl:call-template>
          <xsl:call-template name="head-cell"><xsl:with-param name="key" select="'ssn'"/></xsl:call-template>
          <xsl:call-template name="head-cell"><xsl:with-param name="key" select="'month'"/></xsl:call-template>
          <xsl:call-template name="head-cell"><xsl:with-param name="key" select="'code'"/></xsl:call-template>
          <xsl:call-template name="head-cell"><xsl:with-param name="key" select="'earning'"/></xsl:call-template>
          <xsl:call-template name="head-cell"><xsl:with-param name="key" select="'amount'"/></xsl:call-template>
        </fo:table-row>
      </fo:table-header>
      <fo:table-body>
        <xsl:for-each select="//sd:Staff/sd:Person/sd:TaxAtSourceSalaries/sd:TaxAtSourceSalary">
          <xsl:variable name="person" select="../../sd:Particulars"/>
          <fo:table-row>
            <xsl:call-template name="cell"><xsl:with-param name="value" select="concat($person/sd:Lastname, ', ', $person/sd:Firstname)"/></xsl:call-template>
            <xsl:call-template name="cell"><xsl:with-param name="value" select="$person//sd:SV-AS-Number"/></xsl:call-template>
            <xsl:call-template name="cell"><xsl:with-param name="value" select="sd:CurrentMonth"/></xsl:call-template>
            <xsl:call-template name="cell"><xsl:with-param name="value" select="sd:TaxAtSourceCode"/></xsl:call-template>
            <xsl:call-template name="cell"><xsl:with-param name="value" select="sd:TaxableEarning"/><xsl:with-param name="align" select="'end'"/></xsl:call-template>
            <xsl:call-template name="cell"><xsl:with-param name="value" select="sd:TaxAtSourceAmount"/><xsl:with-param name="align" select="'end'"/></xsl:call-template>
          </fo:table-row>
        </xsl:for-each>
        <fo:table-row font-weight="bold">
          <fo:table-cell xsl:use-attribute-sets="cell" number-columns-spanned="4">
            <fo:block><xsl:call-template name="msg"><xsl:with-param name="key" select="'total'"/></xsl:call-template></fo:block>
          </fo:table-cell>
          <xsl:call-template name="cell"><xsl:with-param name="value" select="format-number(sum(//sd:TaxAtSourceSalary/sd:TaxableEarning), '0.00')"/><xsl:with-param name="align" select="'end'"/></xsl:call-template>
          <xsl:call-template name="cell"><xsl:with-param name="value" select="format-number(sum(//sd:TaxAtSourceSalary/sd:TaxAtSourceAmount), '0.00')"/><xsl:with-param name="align" select="'end'"/></xsl:call-template>
        </fo:table-row>
      </fo:table-body>
    </fo:table>
  </xsl:template>
</xsl:stylesheet>
